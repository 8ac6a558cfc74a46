/*
 * Represents one block as a positioned object that carries a sprite and a rectangular collision
 * polygon, both attached so they follow its position and rotation. The constructor registers the
 * object with SpriteManager, creates the sprite, sizes it from its texture's pixel size, preloads
 * a second texture, and only then builds the polygon from the sprite's scale. Setting InPlace to
 * true swaps in that second texture and clears rotation, while setting IsVertical to false gives
 * the block a quarter turn. Destroy removes the sprite, the object and the polygon from their
 * managers.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FlatRedBall;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics.Particle;

namespace Quarantine.Entities
{
    public class BuildingBlock : FlatRedBall.PositionedObject
    {
        // vars:
        private Sprite mVisibleRepresentation;
        /// <summary>
        /// Loaded once in the constructor so the InPlace setter can swap textures without loading
        /// anything.
        /// </summary>
        Texture2D mSafeSprite;
        Polygon mCollision;
        FlatRedBall.Graphics.Animation.AnimationChainList built;
        FlatRedBall.Graphics.Animation.AnimationChain newList;

        int arrayI;
        int arrayJ;

        FlatRedBall.Graphics.Particle.EmitterList emitterList;
        public FlatRedBall.Graphics.Particle.Emitter emitter;

        bool directionOne;

        bool inPlace;
        bool isVertical;
        bool hasChecked;

        #region Properties
        public bool HasChecked
        {
            get { return hasChecked; }
            set { hasChecked = value; }
        }

        public Polygon Collision
        {
            get { return mCollision; }
            set { mCollision = value; }
        }

        public Sprite VisibleRepresentation
        {
            get { return mVisibleRepresentation; }
            set { mVisibleRepresentation = value; }
        }

        public bool InPlace
        {
            get { return inPlace; }
            set
            {
                inPlace = value;
                // Only true has an effect, and setting false again keeps the current texture and
                // rotation. Setting true after IsVertical = false undoes that quarter turn, since
                // RotationZ goes back to 0.
                if (inPlace == true)
                {
                    mVisibleRepresentation.Texture = mSafeSprite;
                    mVisibleRepresentation.ColorOperation = FlatRedBall.Graphics.ColorOperation.Texture;
                    this.RotationZ = 0;
                }
            }
        }

        public int ArrayI
        {
            get { return arrayI; }
            set { arrayI = value; }
        }

        public int ArrayJ
        {
            get { return arrayJ; }
            set { arrayJ = value; }
        }

        public bool DirectionOne
        {
            get { return directionOne; }
            set { directionOne = value; }
        }

        public bool IsVertical
        {
            get { return isVertical; }
            set 
            { 
                isVertical = value;
                // Only false touches rotation (minus pi over two); setting true leaves RotationZ
                // as it was.
                if (isVertical == false)
                    this.RotationZ = -MathHelper.PiOver2;
            }
        }
        #endregion

        #region Init, Activity, Destroy

        public BuildingBlock(string contentManagerName)
        {
            SpriteManager.AddPositionedObject(this);
            mVisibleRepresentation = SpriteManager.AddSprite("Content/Dna_block", contentManagerName);
            mVisibleRepresentation.AttachTo(this, false);
            // Scale is half the displayed size, so half the pixel size shows the texture at one
            // unit per pixel; the division is integer, so a 65-pixel width gives ScaleX 32.
            mVisibleRepresentation.ScaleX = mVisibleRepresentation.Texture.Width / 2;
            mVisibleRepresentation.ScaleY = mVisibleRepresentation.Texture.Height / 2;

            inPlace = false;
            this.Z = 0;

            mSafeSprite = FlatRedBallServices.Load<Texture2D>("Content/safe_tile", contentManagerName);

            // Must come after the scale is set, because the polygon is sized from ScaleX and
            // ScaleY.
            SetCollsion();
        }

        public void Activity()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void Destroy()
        {
            SpriteManager.RemoveSprite(mVisibleRepresentation);
            SpriteManager.RemovePositionedObject(this);
            ShapeManager.Remove(mCollision);
        }

        #endregion

        #region Set Collsion
        public void SetCollsion()
        {
            mCollision = Polygon.CreateRectangle(mVisibleRepresentation.ScaleX, mVisibleRepresentation.ScaleY);
            mCollision.AttachTo(this, false);
        }
        #endregion
    }
}
