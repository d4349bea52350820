using System;
using Assets.Scripts;
using UnityEngine;
using Xunit;

public class SlingTests
{
    static Sling Aimed(float x, float y, bool isRight)
    {
        var sling = new Sling();
        sling.setShootData(new Vector3(0f, 0f, 0f), new Vector3(x, y, 0f), isRight);
        sling.increaseShootForce();
        sling.calculateRotation();
        return sling;
    }

    [Fact]
    public void ChargeRisesSixtyAStepAndStaysClampedAtTheMaximum()
    {
        var sling = new Sling();
        // Charge starts at 300/1800, rises 60/1800 a step and stops at 1.
        Assert.Equal(300f / 1800f, sling.getShootForce());
        sling.increaseShootForce();
        Assert.Equal(360f / 1800f, sling.getShootForce());
        for (int step = 0; step < 30; step++)
        {
            sling.increaseShootForce();
        }
        Assert.Equal(1f, sling.getShootForce());
    }

    [Theory]
    [InlineData(5f, 3f, true, 30.96f)]
    [InlineData(5f, -3f, true, -30.96f)]
    [InlineData(-5f, 3f, false, 149.04f)]
    [InlineData(-5f, -3f, false, 210.96f)]
    [InlineData(-5f, 0f, false, 180f)]
    public void ForceVectorFollowsTheAimForEachFacing(float x, float y, bool isRight, float degrees)
    {
        // One step of charge gives length 360; atan(3/5) is about 30.96 degrees, and facing left
        // mirrors it to 180 - 30.96 = 149.04.
        Vector2 force = Aimed(x, y, isRight).getForceVector();
        Assert.Equal(360f * Math.Cos(degrees * Math.PI / 180), force.x, 0.1);
        Assert.Equal(360f * Math.Sin(degrees * Math.PI / 180), force.y, 0.1);
    }

    [Fact]
    public void ResetStartsTheChargeFromTheMinimumAgain()
    {
        var sling = Aimed(5f, 3f, true);
        sling.reset();
        Assert.Equal(300f / 1800f, sling.getShootForce());
    }
}
