/*
 * Tests for player movement, the camera and dialogue. They start in map 1 after its first
 * dialogue, with control free. They check running speed and facing, jumping, dashing and its
 * cooldown, crawling with the smaller collider, attacking, and input being blocked by dialogues or
 * disableAction. They also check camera follow and clamping, and the dialogue typing, skip and end
 * callbacks.
 */
using UnityEngine;
using Xunit;

namespace DeathLoop.Tests
{
    public class PlayerTests : Play
    {
        public PlayerTests() => Enter(1, 1);

        [Fact]
        public void PlayerRunsJumpsDashesCrawlsAndAttacks()
        {
            Run("hold D 1");
            // One second of holding D moves the player about 6 units, so running speed is close to
            // 6 units per second.
            Assert.InRange(Player.transform.position.x, 5.5f, 6.5f);
            Assert.Equal(eState.Run, Player.state.currentState);
            Run("hold A 0.1");
            // A brief tap of A turns the player to face left, with the animation object's x scale
            // at -1.
            Assert.Equal(-1, Player.anim.transform.localScale.x);
            Run("press Space", "wait 0.3");
            Assert.True(Player.transform.position.y > 1);
            Assert.Equal(eState.Jump, Player.state.currentState);
            Run("wait 2", "press LeftShift", "wait 0.5");
            // The dash follows the facing from the earlier turn, so it carries the player left
            // past x -0.5.
            Assert.True(Player.isDash && Player.transform.position.x < -0.5f);
            Run("wait 1", "press S");
            // Crawling halves the collider height from 2 to 1. Pressing W restores 2.
            Assert.Equal(1, Player.col.size.y);
            float x = Player.transform.position.x;
            Run("hold D 1");
            // Crawling covers only about 2.5 to 3.5 units in a second, about half the running
            // distance.
            Assert.InRange(Player.transform.position.x - x, 2.5f, 3.5f);
            Assert.Equal(eState.Crawl, Player.state.currentState);
            Run("press W");
            Assert.Equal(2, Player.col.size.y);
            Run("press E");
            Assert.True(Player.currentWeapon.hitBox.enabled);
            Run("wait 0.3");
            // The weapon's hit box stays on for less than 0.3 seconds after pressing E.
            Assert.False(Player.currentWeapon.hitBox.enabled);
        }

        [Fact]
        public void NoJumpInTheAirOrCrawlingAndDashWaitsForItsCooldown()
        {
            Run("press Space", "wait 0.2");
            float y = Player.body.velocity.y;
            Run("press Space");
            // A second jump in the air gives no new upward push, so gravity keeps lowering the
            // vertical speed.
            Assert.True(Player.body.velocity.y < y);
            Run("wait 2", "press S", "press Space", "wait 0.2");
            // Jumping is ignored while crawling, so the player stays at y 0.
            Assert.Equal(0, Player.transform.position.y, 2);
            Run("press W", "press LeftShift", "wait 1.1", "press LeftShift");
            Assert.False(Player.isDash);
            Run("wait 0.5", "press LeftShift");
            // A second dash 1.1 seconds after the first is refused, but one 1.6 seconds after it
            // is allowed.
            Assert.True(Player.isDash);
        }

        [Fact]
        public void ControlIsLockedWhileADialogueRunsOrDisableActionIsSet()
        {
            Talk.StartSequence("CV3");
            Run("hold D 1");
            Assert.Equal(0, Player.transform.position.x, 2);
            Talk.EndSequence();
            Gm.disableAction = true;
            Run("hold D 1");
            Assert.Equal(0, Player.transform.position.x, 2);
        }

        [Fact]
        public void CameraFollowsPastTheDeadZoneAndStaysInsideTheMap()
        {
            var cam = Camera.main.transform;
            Run("hold D 3", "wait 1");
            // Once the camera settles, it sits about 4 units behind the running player and at a
            // height of about 7.
            Assert.InRange(cam.position.x, Player.transform.position.x - 4.1f, Player.transform.position.x - 3.9f);
            Assert.Equal(7, cam.position.y, 1);
            Gm.disableAction = true;
            Player.transform.position = new Vector3(39, 0);
            Run("wait 2");
            // With the player placed at x 39, the camera stops at x 24, the map's edge limit,
            // instead of following.
            Assert.Equal(24, cam.position.x, 1);
        }

        [Fact]
        public void CameraCentresOnAMapSmallerThanTheView()
        {
            Gm.cameraFollow.SetupBoudaryCam(new Vector3(0, 0), new Vector3(10, 6));
            Run("wait 2");
            // When the map is smaller than the view, the camera centres on it. A 10 by 6 map puts
            // the camera at (5, 3).
            Assert.Equal(5, Camera.main.transform.position.x, 1);
            Assert.Equal(3, Camera.main.transform.position.y, 1);
        }

        [Fact]
        public void DialogueTypesShowsInFullGoesOnAndEndsOnce()
        {
            int started = 0, ended = 0;
            Talk.StartSequence("CV4", () => started++, () => ended++);
            var box = Talk.chatboxes.Find(c => c.targetId == "Player");
            Run("wait 0.5");
            // After half a second of typing only 3 to 7 characters are visible.
            Assert.InRange(box.txtContent.maxVisibleCharacters, 3, 7);
            Run("press Space");
            Assert.False(box.isRunning);
            // The first Space finishes the line and shows every character. The second Space ends
            // the sequence.
            Assert.Equal(int.MaxValue, box.txtContent.maxVisibleCharacters);
            Run("press Space");
            // Each callback runs exactly once over the whole sequence.
            Assert.Equal((1, 1), (started, ended));
            Assert.False(box.container.activeSelf);
            Talk.StartSequence("CV4");
            Run("wait 0.5");
            Talk.EndSequence();
            Assert.False(box.isRunning);
            // Ending a sequence while a line is still typing stops the typing sound after it was
            // last started.
            Assert.True(Log.LastIndexOf("stop typing") > Log.LastIndexOf("play typing"));
        }

        [Fact]
        public void AnUnknownSequenceIsRefused()
        {
            bool started = false;
            Talk.StartSequence("Nope", () => started = true);
            Assert.Contains("error: Không tìm thấy: Nope", Log);
            Assert.False(started || Talk.isSequenceRunning);
        }
    }
}
