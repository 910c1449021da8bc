/*
 * Tests for map index 3, the school, entered after its three opening dialogues. They cover the
 * bully's chase and deadly grab, the weapon blocking it, and the yard event. In that event bullets
 * stun the player, the bully waits at its point, and the ending shows fragment 1 and returns to
 * the home screen.
 */
using Xunit;

namespace DeathLoop.Tests
{
    public class SchoolTests : Play
    {
        /// <summary>
        /// Three dialogues are played through, the last of them CV6, which starts the chase.
        /// </summary>
        public SchoolTests() => Enter(3, 3);

        Bully Chaser => ((SchoolRoom)Gm.currentMap).bullyScript;

        [Fact]
        public void TheBullyChasesAfterCV6AndItsTouchKills()
        {
            Assert.False(Gm.disableAction);
            Assert.Equal(-1, Player.anim.transform.localScale.x);
            Run("wait 1");
            Assert.Equal("Walk", Chaser.currentAnim);
            // Within one second the bully is walking and has moved past x -14.
            Assert.True(Chaser.transform.position.x > -14);
            // Left alone, the player is caught and killed within 4 seconds.
            Until(() => Player.isDead, 4);
            Assert.Equal("Grab", Chaser.currentAnim);
        }

        [Fact]
        public void TheWeaponBlocksTheBullyForAMoment()
        {
            Run("wait 2", "press E");
            Assert.Equal("Block", Chaser.currentAnim);
            // Blocking stops the bully from acting for less than a second, and the player
            // survives.
            Assert.False(Chaser.isCanAction);
            Run("wait 1");
            Assert.True(Chaser.isCanAction);
            Assert.False(Player.isDead);
        }

        [Fact]
        public void TheYardEventThrowsStunningBulletsAndEndsWithFragment1()
        {
            // Blocking first keeps the player alive long enough to walk right into the yard event,
            // which locks control.
            Run("wait 2", "press E", "hold D 6");
            Assert.True(Gm.disableAction);
            Assert.Contains("sfx school_bgm_yard_start", Log);
            Converse();
            Run("wait 1.1");
            Assert.NotNull(Find<Bullet>());
            Until(() => Player.isStun, 3);
            Run("wait 1");
            // While the bullets fly, the bully stands at bullyPoint1 and cannot act.
            Assert.True(Chaser.transform.position.x == Find<SchoolTrigger>().bullyPoint1.position.x && !Chaser.isCanAction);
            Until(() => Talk.isSequenceRunning, 12);
            // All bullets are gone before the closing dialogue starts.
            Assert.Null(Find<Bullet>());
            Converse();
            Assert.Contains("sfx alo", Log);
            Run("wait 5.1");
            Assert.True(Gm.globalLight.intensity > 3.4f);
            Run("wait 2");
            // Fragment 1 has reached its target, moves[1], before the home screen returns.
            Assert.Equal(Gm.maskCanvas.moves[1].position, Gm.maskCanvas.frags[1].transform.position);
            Run("wait 2.1");
            Assert.True(Gm.panelHome.activeSelf);
        }
    }
}
