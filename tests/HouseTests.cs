/*
 * Tests for map index 2, entered after one opening dialogue, which MapTests shows to be a
 * HouseRoom. They cover the light switch and bulb, the ghost's chase and how a lit bulb stops it,
 * death and respawn, the jump-scare ghost and the banana trap, and the ending that shows fragment
 * 0 and moves on to the SchoolRoom. Most tests begin with MeetTheGhost, so they start with the
 * bulb already lit and the chase already under way.
 */
using UnityEngine;
using Xunit;

namespace DeathLoop.Tests
{
    public class HouseTests : Play
    {
        /// <summary>
        /// Each test starts from a freshly built scene on map 2, after the room's first dialogue
        /// has been played through.
        /// </summary>
        public HouseTests() => Enter(2, 1);

        LightBulb Bulb => Find<LightBulb>();

        /// <summary>Lights the bulb, walks into the ghost's trigger and through its dialogue; the chase starts.</summary>
        Ghost MeetTheGhost()
        {
            // Walks right to the switch, lights the bulb, then walks on into the ghost's trigger.
            // The dialogue that this sets off is then pressed through.
            Run("hold D 1", "press E", "hold D 2");
            Converse();
            return Find<Ghost>();
        }

        [Fact]
        public void TheSwitchTurnsTheBulbOnAndOff()
        {
            // The room starts dim. The bulb has to be switched on before it lights anything.
            Assert.Equal(0.25f, Gm.globalLight.intensity);
            Run("hold D 1");
            Assert.Equal(Find<Switch>(), Player.currentSwitch);
            Run("press E");
            Assert.True(Bulb.lightOn.activeSelf && Bulb.GetComponent<Collider2D>().enabled);
            Assert.Contains("sfx switch", Log);
            var effect = Find<ParticleSystem>();
            // The effect is a spawned clone of a prefab, named as Unity names instantiated copies.
            Assert.Equal("SwitchLight(Clone)", effect.name);
            Assert.False(Player.currentWeapon.hitBox.enabled);
            Run("wait 2", "press E");
            Assert.False(Bulb.lightOn.activeSelf || Bulb.GetComponent<Collider2D>().enabled);
            // Turning the bulb off also removes the effect object, so it no longer counts as
            // alive.
            Assert.False(effect);
        }

        [Fact]
        public void TheGhostChasesAndALitBulbScaresItAndFlickersOff()
        {
            var ghost = MeetTheGhost();
            Assert.True(ghost.isCanAction);
            Assert.False(Gm.disableAction);
            // The ghost must reach its scared animation within 3 seconds, and it does so while
            // standing somewhere between x 8 and 10.
            Until(() => ghost.currentAnim == "Ghost_Scare", 3);
            Assert.InRange(ghost.transform.position.x, 8, 10);
            Run("wait 1.1");
            Assert.Equal("Ghost_Fast", ghost.currentAnim);
            Run("wait 1");
            Assert.False(Bulb.lightOn.activeSelf);
            Assert.Contains("sfx light_off", Log);
        }

        [Fact]
        public void TheGhostsTouchKillsAndTheRespawnRemovesItAndArmsTheTrigger()
        {
            var ghost = MeetTheGhost();
            Until(() => Player.isDead, 10);
            Until(() => !Player.isDead, 2);
            // After the respawn the player is back at the start. A precision of 2 compares x to 0
            // after rounding both to two decimals.
            Assert.Equal(0, Player.transform.position.x, 2);
            Run("wait 1.1");
            Assert.False(ghost);
            // The respawn resets the ghost trigger, so meeting the ghost again spawns a new Ghost.
            Assert.False(Find<TriggerGhost>().isTriggered);
            MeetTheGhost();
            Assert.NotNull(Find<Ghost>());
        }

        [Fact]
        public void TheJumpScareGhostKillsAStandingPlayerAndPassesOverACrawlingOne()
        {
            MeetTheGhost();
            // Pressing S crawls under the jump-scare ghost and W stands up again. Afterwards both
            // the ghost and its trigger are switched off.
            Run("hold D 2.2", "press S", "wait 3", "press W");
            Assert.False(Player.isDead);
            Assert.False(Find<TriggerGhostJumpScare>().ghost.gameObject.activeSelf);
            Assert.False(Find<TriggerGhostJumpScare>().GetComponent<Collider2D>().enabled);

            // The scene is rebuilt with the same seed, so the second run starts again from the
            // beginning of map 2 within the same test. This time the player stays standing and
            // must die within 2 seconds.
            DeathLoop.Host.Game.Build(7);
            Enter(2, 1);
            MeetTheGhost();
            Run("hold D 2.2");
            Until(() => Player.isDead, 2);
        }

        [Fact]
        public void TheBananaStunsOnceAndMomEndsTheHouseWithFragment0()
        {
            MeetTheGhost();
            Run("hold D 2.2", "press S", "wait 3", "press W", "hold D 1.8");
            // The banana stuns the player and removes itself, so it can only stun once.
            Assert.True(Player.isStun);
            Assert.Null(Find<TrapBanana>());
            Run("wait 1", "hold D 2.8");
            Assert.True(Gm.disableAction);
            Assert.True(Find<Ghost>().isDead);
            Run("wait 1.6");
            // The ending walks the player to x 58 and plays the Hug animation.
            Assert.Equal(58, Player.transform.position.x, 2);
            Assert.Equal("Hug", Player.anim.state.GetCurrent(0).Animation);
            Run("wait 4.5");
            Assert.True(Gm.maskCanvas.gameObject.activeSelf);
            Assert.True(Gm.globalLight.intensity > 3);
            Run("wait 2");
            // By this point fragment 0 has reached its target position, moves[0].
            Assert.Equal(Gm.maskCanvas.moves[0].position, Gm.maskCanvas.frags[0].transform.position);
            Run("wait 2.2");
            Assert.IsType<SchoolRoom>(Gm.currentMap);
        }
    }
}
