// Plays the engine's part through the stand-in of stubs/UnityEngine: builds scene 0, runs a physics
// step for each line of standard input and prints what the scripts did.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Play
{
    public static int loads;

    public static void Main()
    {
        // Fixes '.' as the decimal point in parsed words and in the report, apart from the comma
        // between x and y.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Begin();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
    }

    // Empties the engine, registers the builder of scene 0 and builds it.
    public static void Begin()
    {
        Engine.Reset();
        loads = 0;
        // Level 0 is Build, so reloading it rebuilds the scene and counts a load.
        Engine.levels[0] = Build;
        Build();
    }

    public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.name == name);

    static void Build()
    {
        loads++;
        var player = Make("Player", 0f, 0f);
        var controller = player.AddComponent<PlayerController>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<Animator>();
        // At y -1 like Ground, so with the player at the origin the check point is on Ground,
        // whose layer 8 the mask selects.
        controller.groundCheck = Make("GroundCheck", 0f, -1f, player).transform;
        Make("SlingTip", 0f, 0.5f, player, "Sling").AddComponent<SpriteRenderer>();
        controller.whatIsGround = 1 << 8;
        controller.slingAmmo = Make("SlingAmmo", 0f, 0f);
        controller.slingAmmo.AddComponent<SlingAmmoBehavior>();
        controller.slingAmmo.AddComponent<Rigidbody2D>();
        controller.slingAmmo.AddComponent<CircleCollider2D>();
        // Kept out of the scene, so Find and the stone list in Report see only its clones.
        Engine.scene.Remove(controller.slingAmmo);
        Make("Ground", 0f, -1f, null, "Ground", true).layer = 8;
        Make("Ladder", 4f, 1f, null, "Ladder", true);
        Make("LadderTopCheck", 4f, 3f, null, "Ladder", true);
        Make("LadderBottomCheck", 4f, -0.5f, null, "Ladder", true);
        var door = Make("TrapDoor", -8f, -1f);
        door.AddComponent<TrapDoorBehaviour>();
        door.AddComponent<EdgeCollider2D>();
        foreach (string leaf in new[] { "TopLeaf", "BottomLeaf" })
        {
            var child = Make(leaf, -8f, -1f, door);
            child.AddComponent<HingeJoint2D>();
            child.AddComponent<CircleCollider2D>().enabled = false;
            child.AddComponent<PolygonCollider2D>().enabled = false;
        }
        var lever = Make("Lever", -4f, 0f, null, "Trigger", true);
        lever.AddComponent<Trigger>().target = door;
        Make("Handle", -4f, 0.5f, lever);
        Make("Spikes", 8f, -1f, null, "Spiketrap", false);
        Make("Enemy", 10f, 0f, null, "Enemy", false);
        Make("Rotator", 0f, 5f).AddComponent<Rotator>().rotSpeed = 90f;
        Make("Camera", 0f, 0f, null, "MainCamera").AddComponent<Camera>();
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged", bool? trigger = null)
    {
        var made = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            // Parent first, so the position setter stores the world point relative to it; set the
            // other way, the parent's position would be added on top.
            made.transform.parent = parent.transform;
        }
        made.transform.position = new Vector3(x, y, 0f);
        if (trigger != null)
        {
            // A null trigger adds no collider; true or false adds a box collider of that kind.
            made.AddComponent<BoxCollider2D>().isTrigger = trigger.Value;
        }
        return made;
    }

    // Runs one line of input (see the README) and reports.
    public static string Run(string line)
    {
        int times = 1;
        Vector3? at = null;
        string[] touched = { };
        // Keys are held only for the steps of this line.
        Input.held.Clear();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = word.Split('=');
            string value = pair.Length == 2 ? pair[1] : "";
            if (Enum.GetNames<KeyCode>().Contains(word))
            {
                Input.held.Add(Enum.Parse<KeyCode>(word));
            }
            else if (pair[0] == "mouse" && TryPoint(value, out Vector3 mouse))
            {
                Input.mousePosition = mouse;
            }
            else if (pair[0] == "at" && TryPoint(value, out Vector3 place))
            {
                at = place;
            }
            else if (pair[0] == "touch" && value.Split(',').All(name => Find(name) != null))
            {
                touched = value.Split(',');
            }
            else if (word[0] == 'x' && int.TryParse(word.Substring(1), out int n) && n > 0)
            {
                times = n;
            }
            else
            {
                Console.Error.WriteLine("skipped unknown word: " + word);
            }
        }
        for (int step = 0; step < times; step++)
        {
            // Looked up each step, as a death builds the scene anew.
            var player = Find("Player");
            if (at != null)
            {
                // at is applied before every step, so it pins the player there.
                player.transform.position = at.Value;
            }
            // Looked up each step, so after a rebuild the pairs hold the new objects.
            Engine.Step(touched.Select(name => (player, Find(name))).ToArray());
        }
        return Report();
    }

    static bool TryPoint(string text, out Vector3 point)
    {
        string[] xy = text.Split(',');
        point = default;
        return xy.Length == 2 && float.TryParse(xy[0], out point.x) && float.TryParse(xy[1], out point.y);
    }

    static string Report()
    {
        var player = Find("Player");
        var controller = player.GetComponent<PlayerController>();
        var body = player.rigidbody2D;
        var color = Find("SlingTip").GetComponent<SpriteRenderer>().color;
        var door = Find("TrapDoor");
        // The door itself has no hinge, so index 0 is TopLeaf and 1 is BottomLeaf, in build order.
        var hinges = door.GetComponentsInChildren<HingeJoint2D>();
        var stones = Engine.scene.Where(o => o.GetComponent<SlingAmmoBehavior>()).Select(o => Text(o.rigidbody2D.velocity));
        return $"t={Time.time:0.00} pos={Text(player.transform.position)} vel={Text(body.velocity)} right={controller.isFacingRight}"
            + $" grounded={controller.isGrounded} ladder={controller.isOnLadder},{controller.isClimbingLadder},{Flag(controller, "Top")},"
            + $"{Flag(controller, "Bottom")} gravity={body.gravityScale} health={controller.healthPoint} triggers={player.GetComponent<BoxCollider2D>().isTrigger},"
            + $"{player.GetComponent<CircleCollider2D>().isTrigger} rungsIgnored={Physics2D.GetIgnoreLayerCollision(player.layer, 9)} tip={Angle("SlingTip")}"
            + $" ({color.r:0.##},{color.g:0.##},{color.b:0.##}) stones=[{string.Join(" ", stones)}] handle={Angle("Handle")}"
            + $" door={!door.GetComponent<EdgeCollider2D>().enabled},{hinges[0].useLimits},{hinges[1].useLimits} rotator={Angle("Rotator")} loads={loads}";
    }

    static string Text(Vector2 v) => $"({v.x:0.##},{v.y:0.##})";

    static string Angle(string name) => $"{Find(name).transform.rotation.eulerAngles.z:0.##}";

    // isOnLadderTop and isOnLadderBottom are private.
    static object Flag(object o, string end) => o.GetType().GetField("isOnLadder" + end, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
}
