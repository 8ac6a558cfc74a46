/*
 * The player's building cursor. The engine manages it, so each frame it moves with the player's
 * left stick, stays inside the camera's view, and X turns it between vertical and horizontal.
 */
using FlatRedBall;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;

namespace Quarantine.Entities
{
    public class CustomCursor : PositionedObject
    {
        /// <summary>Units per second at full stick.</summary>
        private const float SPEED = 400;

        /// <summary>
        /// Sprite that shows the cursor; attached in the constructor, it moves and turns with this
        /// object.
        /// </summary>
        private Sprite mVisibleRepresentation;
        private Camera camera;
        private bool isVertical;

        public bool IsVertical
        {
            get { return isVertical; }
            set
            {
                isVertical = value;
                // Vertical leaves the image unrotated; horizontal turns it a quarter turn
                // clockwise, and the attached sprite turns with it.
                RotationZ = isVertical ? 0 : -MathHelper.PiOver2;
            }
        }

        public CustomCursor(string texture, string contentManagerName, Camera camera)
        {
            this.camera = camera;
            SpriteManager.AddPositionedObject(this);
            mVisibleRepresentation = SpriteManager.AddSprite(texture, contentManagerName);
            // Half the texture size each way, e.g. 64 pixels wide gives ScaleX 32; integer
            // division drops the half of an odd size.
            mVisibleRepresentation.ScaleX = mVisibleRepresentation.Texture.Width / 2;
            mVisibleRepresentation.ScaleY = mVisibleRepresentation.Texture.Height / 2;
            mVisibleRepresentation.AttachTo(this, false);
            // Set through the property so RotationZ matches the flag from the start.
            IsVertical = true;
        }

        public override void TimedActivity(float secondDifference, double secondDifferenceSquaredDividedByTwo, float secondsPassedLastFrame)
        {
            Xbox360GamePad gamePad = InputManager.Xbox360GamePads[StaticVariables.playerIndex];
            // Set before the base call moves the cursor, so each frame uses the current stick;
            // half tilt to the right gives 200 units per second.
            Velocity = new Vector3(gamePad.LeftStick.Position * SPEED, 0);
            base.TimedActivity(secondDifference, secondDifferenceSquaredDividedByTwo, secondsPassedLastFrame);

            // Only the centre is clamped, after the move; with the camera at X 0 and width 1280, X
            // stays within -640 to 640.
            X = MathHelper.Clamp(X, camera.X - camera.OrthogonalWidth / 2, camera.X + camera.OrthogonalWidth / 2);
            Y = MathHelper.Clamp(Y, camera.Y - camera.OrthogonalHeight / 2, camera.Y + camera.OrthogonalHeight / 2);

            if (gamePad.ButtonPushed(Xbox360GamePad.Button.X))
            {
                IsVertical = !IsVertical;
            }
        }

        public void Destroy()
        {
            SpriteManager.RemoveSprite(mVisibleRepresentation);
            SpriteManager.RemovePositionedObject(this);
        }
    }
}
