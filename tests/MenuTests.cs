/*
 * Tests for the home screen, the pause menu and the question panel. They check the home music and
 * the Play button that leads into the intro and the first map, Quit ending the run, and the Menu
 * button showing the pause panel and blocking movement. Question tests ask Q1 and then check the
 * answer buttons, the right and wrong callbacks, and the refusal of a second or unknown question.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace DeathLoop.Tests
{
    public class MenuTests : Play
    {
        [Fact]
        public void HomeMusicThenPlayStartsTheIntroAndTheFirstMap()
        {
            Assert.Contains("play music: home", Log);
            Run("click Play");
            Assert.False(Gm.panelHome.activeSelf);
            Assert.Contains("video intro", Log);
            Run("wait 1.1");
            Assert.IsType<RealityRoom>(Gm.currentMap);
        }

        [Fact]
        public void QuitEndsTheGame()
        {
            // Game.Run returns false for this command, and the quit request also leaves a "quit"
            // log line.
            Assert.False(DeathLoop.Host.Game.Run("click Quit"));
            Assert.Contains("quit", Log);
        }

        [Fact]
        public void MenuButtonTogglesThePauseMenuAndTheLock()
        {
            Enter(1, 0);
            // Opening and closing the menu during the opening dialogue leaves control locked. Only
            // the dialogue itself unlocks it.
            Run("click Menu", "click Menu");
            Assert.True(Gm.disableAction);
            Converse();
            var pause = Find<PanelExitMenu>().panelMenu;
            Run("click Menu", "hold D 1");
            Assert.True(pause.activeSelf);
            // While the pause panel is open, holding D for a second leaves x at 0, checked to one
            // decimal place. Once the panel is closed, the same hold carries the player past x 5.
            Assert.Equal(0, Player.transform.position.x, 1);
            Run("click Menu", "hold D 1");
            Assert.False(pause.activeSelf);
            Assert.True(Player.transform.position.x > 5);
        }

        [Fact]
        public void AnsweringAQuestionRunsTheRightOrWrongCallback()
        {
            Run("ask Q1");
            var panel = Gm.questionManager.questionPanel;
            Assert.True(panel.activeSelf);
            // The answers must appear as the grid's children, in this order.
            Assert.Equal(new[] { "In a dream", "At school", "On the moon" },
                Gm.questionManager.gridSave.Cast<Transform>().Select(t => t.GetComponent<TMP_Text>().text));
            Run("click At school");
            Assert.Contains("answer wrong", Log);
            Assert.False(panel.activeSelf);
            Run("ask Q1");
            // Asking again after an answer still gives exactly 3 buttons, so the grid does not
            // keep the old buttons as well.
            Assert.Equal(3, Gm.questionManager.gridSave.childCount);
            Run("click In a dream");
            Assert.Contains("answer right", Log);
        }

        [Fact]
        public void ASecondQuestionWhileOneRunsAndAnUnknownOneAreRefused()
        {
            Run("ask Q1", "ask Q1");
            // The second ask of Q1 is refused with this exact error text, and the panel keeps its
            // 3 buttons.
            Assert.Contains("error: Đã có Question đang chạy: Q1", Log);
            Assert.Equal(3, Gm.questionManager.gridSave.childCount);
            // Answering closes Q1 first, so Q9 is refused only because it does not exist. The
            // panel then stays closed.
            Run("click On the moon", "ask Q9");
            Assert.Contains("error: Không tìm thấy: Q9", Log);
            Assert.False(Gm.questionManager.questionPanel.activeSelf);
        }
    }
}
