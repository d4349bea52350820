/*
 * Tracks one sling shot as it charges. The force starts at 300, increaseShootForce adds 60 per
 * call, and the force is capped at 1800. setShootData records the offset from the player to the
 * mouse and which way the player faces. calculateRotation turns that offset into an unsigned angle
 * measured from the facing horizontal, and getRotation and getForceVector turn that angle into a
 * signed sprite rotation and a force vector. Callers must run setShootData and then
 * calculateRotation before reading either result, and reset restores the starting force after a
 * shot.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Sling
    {
        private float minShootForce = 300f;
        private float maxShootForce = 1800f;
        private float forceIncreaseStep = 60f;
        private float currentForce;
        private float shootingAngle;
        /// <summary>
        /// Offset from the player to the mouse. Only its angle and the sign of its y part are used.
        /// </summary>
        private Vector2 direction = new Vector2(0f, 0f);
        private bool isRight;
        private Vector2 screenSize;

        public Sling()
        {
            currentForce = minShootForce;
        }

        public float getShootForce()
        {
            // Gives the force as a fraction of the maximum, from 300/1800 ≈ 0.17 at the start up
            // to 1 at the cap.
            return currentForce / maxShootForce;
        }

        public Vector2 getForceVector()
        {
            // Places the unsigned angle in its quadrant. For example, 30° aimed left and below
            // gives 180 + 30 = 210°, which points down and to the left.
            float angle = shootingAngle;

            if (direction.y < 0 && isRight)
            {
                angle = -shootingAngle;
            }
            else if (direction.y < 0 && !isRight)
            {
                angle = 180f + shootingAngle;
            }
            else if (direction.y >= 0 && !isRight)
            {
                angle = 180f - shootingAngle;
            }

            float forceX = currentForce * Mathf.Cos(angle * Mathf.Deg2Rad);
            float forceY = currentForce * Mathf.Sin(angle * Mathf.Deg2Rad);

            return new Vector2(forceX, forceY);
        }

        public float getRotation()
        {
            if (isRight)
            {
                if (direction.y > 0)
                {
                    return shootingAngle;
                }
                else
                {
                    return -shootingAngle;
                }
            }
            else
            {
                if (direction.y > 0)
                {
                    return shootingAngle;
                }
                else
                {
                    return -shootingAngle;
                }   
            }
        }

        public void setShootData(Vector3 playerPos, Vector3 mousePos, bool isRight)
        {
            direction.x = mousePos.x - playerPos.x;
            direction.y = mousePos.y - playerPos.y;
            this.isRight = isRight;
        }

        public void increaseShootForce()
        {
            if (currentForce < maxShootForce)
            {
                // Steps of 60 from 300 reach exactly 1800 after 25 calls, and later calls hold the
                // force there.
                currentForce += forceIncreaseStep;
            }
            else
            {
                currentForce = maxShootForce;
            }
        }

        public void calculateRotation()
        {
            Vector2 dir;

            if (isRight)
            {
                dir = new Vector2(1f, 0f);
            }
            else
            {
                dir = new Vector2(-1f, 0f);
            }

            // Vector2.Angle is unsigned (0 to 180), so the sign of direction.y is applied later by
            // getRotation and getForceVector.
            shootingAngle = Vector2.Angle(dir, direction);
        }

        public void reset()
        {
            direction.x = direction.y = 0f;
            currentForce = minShootForce;
        }
    }
}

public enum EnemyState
{
    PATROL, ATTACK, CHECK, LOOK, LONG_LOOK
}
