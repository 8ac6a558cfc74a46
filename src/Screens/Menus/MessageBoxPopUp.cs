/*
 * A popup on its own layer, holding a background sprite and a centred message text. The popup
 * registers itself with SpriteManager. Only the background is attached to it, so moving the popup
 * moves the background but not the text. Destroy removes the sprite, text and layer before
 * unregistering the popup.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using FlatRedBall.Input;

namespace Quarantine.Screens.Menus
{
    public class MessageBoxPopUp : PositionedObject
    {
        private string ourMessage;
        private Text displayText;
        private Sprite backGround;
        private BitmapFont bitmapFont;
        private Camera camera;
        private Layer mLayer;
        
        public MessageBoxPopUp(string ContentManagerName, string message)
        {
            ourMessage = message;
            camera = FlatRedBall.SpriteManager.Camera;
            SpriteManager.AddPositionedObject(this);
            mLayer = SpriteManager.AddLayer();
            bitmapFont = new BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);
            backGround = SpriteManager.AddSprite("Content/message-box-accept-or-decline", ContentManagerName, mLayer);
            backGround.AttachTo(this, false);
            // Scale is half the size, so the background covers 600 by 200 units around the popup's
            // position.
            backGround.ScaleX = 300.0f;
            backGround.ScaleY = 100.0f;

            displayText = TextManager.AddText(ourMessage, mLayer);
            displayText.Font = bitmapFont;
            displayText.Scale = 32.0f;
            displayText.HorizontalAlignment = HorizontalAlignment.Center;
            displayText.SetColor(0.69f, 0.69f, 0.77f);
            displayText.NewLineDistance = 48.0f;
            displayText.Y = 25.0f;
            // Called last, so the pixel-perfect scale taken from the camera replaces the Scale of
            // 32 set above.
            displayText.SetPixelPerfectScale(camera);
            
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void Destroy()
        {
            SpriteManager.RemoveSprite(backGround);
            TextManager.RemoveText(displayText);
            SpriteManager.RemoveLayer(mLayer);
            SpriteManager.RemovePositionedObject(this);
        }
    }
}
