/*
 * A grid cell entity that registers with SpriteManager and shows a building-block sprite. Its
 * scale is set to the texture's pixel size, and a rectangle Polygon of that same size is attached
 * for collision. Setting WallBuilt swaps in a safe texture loaded when the tile is constructed.
 * The polygon is in ShapeManager only while VisibleCollision is true. ArrayI and ArrayJ hold the
 * tile's place in an owning grid.
 */
using System.Collections.Generic;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Model;
using FlatRedBall.Math;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Instructions;
using FlatRedBall.Input;
using FlatRedBall.Math.Collision;
using Quarantine.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Quarantine.Entities
{
	public class Tile : PositionedObject
	{

        #region Fields

        FlatRedBall.Sprite mVisibleRepresentation;
        Texture2D mSafeSprite;
        Polygon mCollision;
        bool wallBuilt;
        /// <summary>
        /// Grid indices, exposed as ArrayI and ArrayJ.
        /// </summary>
        int i, j;
        bool visibleCollision;
        /// <summary>
        /// Only stored and returned; nothing in this class reads it.
        /// </summary>
        bool hasChecked;
        #endregion

        #region Properties    

        public bool VisibleCollision
        {
            get { return visibleCollision; }
            set
            {
                visibleCollision = value;
                // Taken off first, so the polygon is listed once while visible and not at all while hidden.
                ShapeManager.Remove(mCollision);
                if (visibleCollision)
                {
                    ShapeManager.AddPolygon(mCollision);
                }
            }
        }

        public bool HasChecked
        {
            get { return hasChecked; }
            set { hasChecked = value; }
        }

		public FlatRedBall.Sprite VisibleRepresentation
		{
			get { return mVisibleRepresentation;}
			set { mVisibleRepresentation = value;}
		}

        public Polygon Collision
        {
            get { return mCollision; }
        }

        public bool WallBuilt
        {
            get { return wallBuilt; }
            set 
            { 
                wallBuilt = value;
                // Setting false leaves the current texture in place, so the swap is never undone
                // here.
                if (wallBuilt)
                {
                    mVisibleRepresentation.Texture = mSafeSprite;
                }
            }
        }

        public int ArrayI
        {
            get { return i; }
            set { i = value; }
        }

        public int ArrayJ
        {
            get { return j; }
            set { j = value; }
        }

        #endregion

        #region Initialize

        public Tile(string contentManagerName)
        {
            SpriteManager.AddPositionedObject(this);
            mVisibleRepresentation = SpriteManager.AddSprite("Content/BuildingBlock", contentManagerName);
            mVisibleRepresentation.AttachTo(this, false);
            // Scale is set straight from the texture's width and height in pixels.
            mVisibleRepresentation.ScaleX = mVisibleRepresentation.Texture.Width;
            mVisibleRepresentation.ScaleY = mVisibleRepresentation.Texture.Height;
            // Loaded up front so that WallBuilt only has to assign the texture.
            mSafeSprite = FlatRedBallServices.Load<Texture2D>("Content/safe_tile", contentManagerName);
           
            // Must come after the scale lines, because the rectangle takes its size from ScaleX
            // and ScaleY.
            SetCollision();
        }

		public void Destroy()
		{
			SpriteManager.RemoveSprite(mVisibleRepresentation);
            mVisibleRepresentation = null;
            SpriteManager.RemovePositionedObject(this);
            ShapeManager.Remove(mCollision);
		}

        public void SetCollision()
        {
            mCollision = Polygon.CreateRectangle(mVisibleRepresentation.ScaleX, mVisibleRepresentation.ScaleY);
            mCollision.AttachTo(this, false);
        }

        #endregion

        #region CustomMethods

        public override string ToString()
        {
            // Reports only the position, for example " at 32, 64".
            return " at " + X + ", " + Y;
        }

        #endregion
    }
}
