/*
 * Tests for moving between maps. They start at the RealityRoom opening, step through the DreamRoom
 * wake-up, use the door that loads map 2, and finish after the last map, where the outro plays and
 * the home screen comes back. Enter picks the map index, so each test can begin at the map it
 * checks.
 */
using Xunit;

namespace DeathLoop.Tests
{
    public class MapTests : Play
    {
        [Fact]
        public void RealityRoomOpeningFallsAsleepIntoTheDreamRoom()
        {
            // This is the normal start with no map index chosen. After the fade the first map is
            // the RealityRoom.
            Run("click Play", "wait 1.1");
            var room = (RealityRoom)Gm.currentMap;
            Assert.Equal("Computer_Using", room.animPlayer.state.GetCurrent(0).Animation);
            Assert.True(Gm.disableAction);
            Converse();
            Assert.Equal("Sleep_Sitting", room.animPlayer.state.GetCurrent(0).Animation);
            Assert.Contains("effect Sleep", Log);
            Run("wait 3.1");
            Assert.IsType<DreamRoom>(Gm.currentMap);
        }

        [Fact]
        public void DreamRoomWakesThePlayerAndFreesControlAfterCV3()
        {
            Enter(1, 0);
            Assert.Equal("Sleep_Sitting", Player.anim.state.GetCurrent(0).Animation);
            // An x scale of -1 on the animation object means the sleeping player faces left.
            Assert.Equal(-1, Player.anim.transform.localScale.x);
            Run("wait 2");
            Assert.Equal("Sitting", Player.anim.state.GetCurrent(0).Animation);
            Assert.True(Gm.disableAction);
            Converse();
            Assert.False(Gm.disableAction);
        }

        [Fact]
        public void TheDoorCompletesTheMapAndTheNextSpawnsBehindTheFade()
        {
            Enter(1, 1);
            // Walking right for 3.5 seconds reaches the door. The door locks control and moves
            // mapIndex on to 2 straight away, before the fade.
            Run("hold D 3.5");
            Assert.True(Gm.disableAction);
            Assert.Equal(2, Gm.mapIndex);
            Run("wait 1.1");
            Assert.IsType<HouseRoom>(Gm.currentMap);
            // The old DreamRoom is gone once the HouseRoom has loaded, and the player starts at x
            // 0.
            Assert.Null(Find<DreamRoom>());
            Assert.Equal(0, Player.transform.position.x, 2);
        }

        [Fact]
        public void AfterTheLastMapTheOutroPlaysAndTheHomeScreenReturns()
        {
            Enter(3, 0);
            // The map is completed directly instead of being played through. Index 3 is the last
            // map.
            Gm.currentMap.CompleteMap();
            Run("wait 1.1");
            Assert.Null(Gm.currentMap);
            Assert.Null(Find<SchoolRoom>());
            Assert.True(Gm.panelHome.activeSelf);
            Assert.Contains("video outro", Log);
            // Home music also plays when the game starts, so its last log entry is compared with
            // the outro to show that the music starts again after the video.
            Assert.True(Log.LastIndexOf("play music: home") > Log.IndexOf("video outro"));
        }
    }
}
