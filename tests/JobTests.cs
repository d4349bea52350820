using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job through scene 0 and the engine's loop as the example drives them.
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each starts from a fresh scene; Engine and Input are
    /// shared statics, hence no parallel runs.
    /// </summary>
    public JobTests()
    {
        Play.Begin();
    }

    static PlayerController Player => Play.Find("Player").GetComponent<PlayerController>();

    static Vector2 Velocity => Player.rigidbody2D.velocity;

    [Fact]
    public void RunSetsTheVelocityTurnsThePlayerAndAnimates()
    {
        Play.Run("A");
        Assert.Equal(-3.5f, Velocity.x);
        Assert.False(Player.isFacingRight);
        Assert.Equal(-1f, Player.transform.localScale.x);
        Assert.Equal(3.5f, Player.GetComponent<Animator>().GetFloat("Speed"));
    }

    [Fact]
    public void JumpPushesUpOnlyFromTheGround()
    {
        // At 0,5 the ground check sits at 0,4, far from Ground at -1, so no jump.
        Play.Run("at=0,5 Space x2");
        Assert.Equal(0f, Velocity.y);
        Play.Run("at=0,0");
        Play.Run("Space x2");
        Assert.Equal(90f, Velocity.y, 3);
        Play.Run("");
        // Held for this frame only: the next Run clears held keys first.
        Input.held.Add(KeyCode.Space);
        Engine.Frame();
        Play.Run("");
        Assert.Equal(180f, Velocity.y, 3);
    }

    [Fact]
    public void SlingChargesAimsThenFiresOneStoneAndStartsOver()
    {
        Play.Run("mouse=5,5 Mouse0 x2");
        var tip = Play.Find("SlingTip");
        Assert.Equal(45f, tip.transform.rotation.eulerAngles.z, 3);
        Assert.Equal(1f - 360f / 1800f, tip.GetComponent<SpriteRenderer>().color.g, 3);
        Play.Run("");
        Assert.Null(Play.Find("SlingAmmo(Clone)"));
        Play.Run("");
        var stone = Play.Find("SlingAmmo(Clone)");
        Assert.Equal(tip.transform.position, stone.transform.position);
        // A force of 420 at 45 degrees acting for one step: 420 x 0.707 x fixedDeltaTime, about
        // 297 x fixedDeltaTime.
        Assert.Equal(420f * Mathf.Cos(45f * Mathf.Deg2Rad) * Time.fixedDeltaTime, stone.rigidbody2D.velocity.y, 3);
        Assert.Single(Engine.scene, o => o.name == stone.name);
        Play.Run("mouse=-5,1 Mouse0");
        Assert.False(Player.isFacingRight);
        Assert.Equal(1f - 300f / 1800f, tip.GetComponent<SpriteRenderer>().color.g, 3);
    }

    [Fact]
    public void StoneIsGoneLifeTimeSecondsAfterItWasFired()
    {
        Play.Run("Mouse0");
        Play.Run("x2");
        Play.Run("x145");
        Assert.NotNull(Play.Find("SlingAmmo(Clone)"));
        // At 0.02 s a step, taken from the rotator test, the stone still exists 148 steps (2.96 s)
        // in and is gone by 3.16 s.
        Play.Run("x10");
        Assert.Null(Play.Find("SlingAmmo(Clone)"));
    }

    [Fact]
    public void LadderClimbsWithoutGravityUntilTheBodyIsLeft()
    {
        Play.Run("touch=Ladder,LadderBottomCheck W x2");
        Assert.Equal(Player.ladderSpeed, Velocity.y);
        Assert.Equal(0f, Player.rigidbody2D.gravityScale);
        Assert.True(Physics2D.GetIgnoreLayerCollision(0, 9));
        Play.Run("touch=Ladder,LadderBottomCheck");
        Play.Run("touch=Ladder,LadderBottomCheck S");
        Assert.Equal(0f, Velocity.y);
        Play.Run("x2");
        Assert.False(Player.isClimbingLadder);
        Assert.Equal(1f, Player.rigidbody2D.gravityScale);
    }

    [Fact]
    public void LeverOpensTheTrapDoorAndTurnsItsHandleBackAndForth()
    {
        var door = Play.Find("TrapDoor");
        var handle = Play.Find("Handle").transform;
        Play.Run("E");
        Play.Run("touch=Lever");
        Assert.True(door.GetComponent<EdgeCollider2D>().enabled);
        Play.Run("touch=Lever E");
        Play.Run("touch=Lever");
        Assert.False(door.GetComponent<EdgeCollider2D>().enabled);
        // Skip(1) passes over the door's own edge collider, first in the list and disabled while
        // open.
        Assert.All(door.GetComponentsInChildren<Collider2D>().Skip(1), collider => Assert.True(collider.enabled));
        Assert.All(door.GetComponentsInChildren<HingeJoint2D>(), hinge => Assert.False(hinge.useLimits));
        Assert.Equal(90f, handle.rotation.eulerAngles.z);
        Play.Run("touch=Lever E");
        Play.Run("touch=Lever");
        Assert.Equal(0f, handle.rotation.eulerAngles.z);
    }

    [Fact]
    public void SpikesKillOnTheNextStepAndEnemiesAtOnce()
    {
        var first = Player;
        Play.Run("touch=Spikes");
        Assert.Equal(0f, first.healthPoint);
        Assert.Equal(1, Play.loads);
        // Spikes drop health on their step but rebuild the scene only on the next one.
        Play.Run("");
        Assert.Equal(2, Play.loads);
        Assert.NotSame(first, Player);
        Assert.Equal(100f, Player.healthPoint);
        Play.Run("touch=Enemy");
        Assert.Equal(3, Play.loads);
    }

    [Fact]
    public void StayingInTheGroundMakesBothPlayerCollidersTriggers()
    {
        Play.Run("touch=Ground");
        Assert.False(Player.GetComponent<BoxCollider2D>().isTrigger);
        Play.Run("touch=Ground");
        Assert.True(Player.GetComponent<BoxCollider2D>().isTrigger);
        Assert.True(Player.GetComponent<CircleCollider2D>().isTrigger);
    }

    [Fact]
    public void RotatorTurnsRotSpeedDegreesEachSecond()
    {
        // 50 steps give rotSpeed degrees, 90 in one second, so a step is 1/50 s.
        Play.Run("x50");
        var rotator = Play.Find("Rotator");
        Assert.Equal(rotator.GetComponent<Rotator>().rotSpeed, rotator.transform.rotation.eulerAngles.z, 2);
    }
}
