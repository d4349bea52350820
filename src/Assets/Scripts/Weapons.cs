/*
 * Lists the weapons the player may hold. Shoot handles only SLING, which is also the default
 * value.
 */
using UnityEngine;
namespace Assets.Scripts
{    
    public enum Weapons
    {
        SLING, BOW, SWORD
    }
}
