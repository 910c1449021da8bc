/*
 * Forwards the configured jump, dash, move and crawl keys to the controlled character every frame.
 * Input is ignored while a conversation runs or actions are disabled, and during that time it
 * keeps sending a move-release instead.
 */
using UnityEngine;

namespace DeathLoop
{
    public class PlayerController : Controller
    {
        public PlayerInputSetting movementConfig;

        private void Start()
        {

        }

        void Update()
        {
            if (ConversationManager.Instance.isSequenceRunning || GameManager.Instance.disableAction)
            {
                // Releasing movement every frame stops a held direction key from carrying the
                // character through a cutscene.
                ResetMovement();
                return;
            }
            if (Input.GetKeyDown(movementConfig.playerInput.jump))
            {
                character.HandleJump();
            }

            if (Input.GetKeyDown(movementConfig.playerInput.dash))
            {
                character.Dash();
            }

            // Left wins when both keys are held.
            if (Input.GetKey(movementConfig.playerInput.left))
            {
                character.MoveLeft();
            }
            else if (Input.GetKey(movementConfig.playerInput.right))
            {
                character.MoveRight();
            }

            // Releasing either key sends MoveKeyUp even if the other is still held; the held key's
            // MoveRight or MoveLeft runs again on the next frame.
            if (Input.GetKeyUp(movementConfig.playerInput.left) || Input.GetKeyUp(movementConfig.playerInput.right))
            {
                character.MoveKeyUp();
            }

            if (Input.GetKeyDown(movementConfig.playerInput.up))
            {
                character.UpCrawl();
            }
            if (Input.GetKeyDown(movementConfig.playerInput.down))
            {
                character.DownCrawl();
            }
        }

        public void ResetMovement()
        {
            character.MoveKeyUp();
        }
    }

}
