/*
 * Moves a germ ball around a tile board. The ball registers itself with SpriteManager and starts
 * at a random point in the square from -400 to 400 on X and Y, heading in a random direction. Its
 * BallType chooses a sprite and a collision circle, and both are attached to the ball's centre.
 * Activity bounces it off the other balls in the shared list, and KeepInScreen clamps it inside
 * the board's edge tiles. QuarantineCheck and CheckBallAlone flood the board's tiles, marking them
 * through HasChecked, to tell whether the ball's region holds any other ball. Destroy takes the
 * sprite, circle and ball back out of the managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Math;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Math.Collision;
using FlatRedBall.AI.Pathfinding;
using Microsoft.Xna.Framework;
using FlatRedBall.Utilities;
using FlatRedBall.Graphics.Particle;

namespace Quarantine.Entities
{
    public class Ball : PositionedObject
    {
        #region BallType enum
        /// <summary>
        /// In Initialize, Regular, Split and Quarantine each get their own texture, sprite scale,
        /// collision radius and start speed.
        /// </summary>
        public enum BallType { Regular, Split, Quarantine }
        #endregion

        #region Fields
        Sprite mVisibleRepresenation;
        Circle mCollision;


        private string contentManagerName;
        private BallType mType;
        /// <summary>
        /// False at construction and changed only through the Quarantine property.
        /// </summary>
        private bool quarantine = false;
        #endregion

        #region Properties
        public BallType ballType
        {
            get
            {
                return mType;
            }
        }

        /// <summary>
        /// Setting true gives the sprite an additive colour operation with Green at 1, which tints
        /// it. Setting false only stores the flag and leaves that tint on the sprite.
        /// </summary>
        public bool Quarantine
        {
            get
            {
                return quarantine;
            }

            set
            {
                quarantine = value;
                if (quarantine)
                {
                    mVisibleRepresenation.ColorOperation = ColorOperation.Add;
                    mVisibleRepresenation.Green = 1.0f;
                }
            }
        }

        public Circle Collision
        {
            get
            {
                return mCollision;
            }
        }

        /// <summary>
        /// The setter keeps the same sprite and copies only ScaleX and ScaleY from the one passed
        /// in, so texture, colour and attachment are untouched.
        /// </summary>
        public Sprite VisibleRepresenation
        {
            get
            {
                return mVisibleRepresenation;
            }
            set
            {
                mVisibleRepresenation.ScaleX = value.ScaleX;
                mVisibleRepresenation.ScaleY = value.ScaleY;
            }
        }
        #endregion

        /// <summary>
        /// The type and content manager name are stored before Initialize runs, because Initialize
        /// switches on the type and loads its texture through that manager.
        /// </summary>
        public Ball(string contentManagerName, BallType bType)
        {
            mType = bType;
            this.contentManagerName = contentManagerName;
            Initialize();
        }

        public override void Initialize()
        {
            // Registering with SpriteManager lets it apply Velocity to Position every frame, which
            // is what moves the ball.
            SpriteManager.AddPositionedObject(this);

            //Randomize the start position of the ball.
            Position = new Vector3(Convert.ToSingle(FlatRedBallServices.Random.NextDouble() * (400 * 2) - 400),
                Convert.ToSingle(FlatRedBallServices.Random.NextDouble() * (400 * 2) - 400), 0);

            // Each component is drawn from -1 to 1 and the vector is normalised, so the direction
            // is random and each case below sets the speed by its factor; start * 200 gives a
            // speed of 200.
            Vector3 start = new Vector3(Convert.ToSingle(FlatRedBallServices.Random.NextDouble() * 2 - 1), Convert.ToSingle(FlatRedBallServices.Random.NextDouble() * 2 - 1), 0);
            start.Normalize();

            switch (ballType)
            {
                    //Creates a germ.
                case (BallType.Regular):

                    mVisibleRepresenation = SpriteManager.AddSprite("Content/germ-03", contentManagerName);
                    // Texture sizes are ints, so Width / 4 is integer division. A 64-pixel texture
                    // gives a scale of 16, and Regular's radius of Width / 4 equals that scale.
                    mVisibleRepresenation.ScaleX = mVisibleRepresenation.Texture.Width / 4;
                    mVisibleRepresenation.ScaleY = mVisibleRepresenation.Texture.Height / 4;
                    mCollision = new Circle();
                    mCollision.Radius = mVisibleRepresenation.Texture.Width / 4;
                    // Passing false leaves the circle's relative position at zero, so it stays
                    // centred on the ball as the ball moves.
                    mCollision.AttachTo(this, false);
                    Velocity = start * 200;
                    break;

                    //Creates a split
                case (BallType.Split):
                    mVisibleRepresenation = SpriteManager.AddSprite("Content/germ_02", contentManagerName);
                    mVisibleRepresenation.ScaleX = mVisibleRepresenation.Texture.Width / 3;
                    mVisibleRepresenation.ScaleY = mVisibleRepresenation.Texture.Height / 3;
                    mCollision = new Circle();
                    // Split draws at Width / 3 but collides at Width / 4. For a 96-pixel texture
                    // the scale is 32 and the radius 24, smaller than the sprite.
                    mCollision.Radius = mVisibleRepresenation.Texture.Width / 4;
                    mCollision.AttachTo(this, false);
                    Velocity = start * 150;
                    break;

                    //Creates a quarantine germ.
                case (BallType.Quarantine):
                    mVisibleRepresenation = SpriteManager.AddSprite("Content/germ_01_red", contentManagerName);
                    mVisibleRepresenation.ScaleX = mVisibleRepresenation.Texture.Width / 3;
                    mVisibleRepresenation.ScaleY = mVisibleRepresenation.Texture.Height / 3;
                    mCollision = new Circle();
                    // Quarantine's circle is smaller still at Width / 8, half of Split's radius
                    // for the same texture width.
                    mCollision.Radius = mVisibleRepresenation.Texture.Width / 8;
                    mCollision.AttachTo(this, false);
                    Velocity = start * 175;
                    break;
            }
            // This runs after the switch because each case assigns a different sprite. The cases
            // cover every BallType, so the sprite is set by this point.
            mVisibleRepresenation.AttachTo(this, false);
        }

        /// <summary>
        /// Every BallType runs the same ball-to-ball check against the list passed by reference.
        /// </summary>
        public void Activity(ref PositionedObjectList<Ball> mBalls, int BOARD_WIDTH, int BOARD_HEIGHT)
        {
            switch (ballType)
            {
                    //For now all the types of ball are the same.
                case (BallType.Regular):
                    CheckBallCollision(ref mBalls);
                    break;
                case (BallType.Split):
                    CheckBallCollision(ref mBalls);
                    break;
                case (BallType.Quarantine):
                    CheckBallCollision(ref mBalls);
                    break;
            }
        }

        /// <summary>
        /// Removes the sprite, the circle and the ball itself from their managers.
        /// </summary>
        public void Destroy()
        {
            SpriteManager.RemoveSprite(mVisibleRepresenation);
            ShapeManager.Remove(mCollision);
            SpriteManager.RemovePositionedObject(this);
        }

        #region Bounding Box methods
        /// <summary>
        /// Height comes before width here, unlike in QuarantineCheck. Tile [0, BOARD_HEIGHT - 1]
        /// gives the top Y, [0, 0] gives the bottom Y and left X, and [BOARD_WIDTH - 1, 0] gives
        /// the right X. Each edge is inset by a sixteenth of the texture size using integer
        /// division, so a 64-pixel texture gives 4 units. On crossing an edge the ball is set back
        /// onto it, and only the matching velocity component is negated.
        /// </summary>
        public void KeepInScreen(ref Tile[,] _board, int BOARD_HEIGHT, int BOARD_WIDTH)
        {
            if (Y > (_board[0, BOARD_HEIGHT - 1].Y - (VisibleRepresenation.Texture.Height / 16)))
            {
                Y = _board[0, BOARD_HEIGHT - 1].Y - (VisibleRepresenation.Texture.Height / 16);
                Velocity *= new Vector3(1, -1, 0);
            }
            if (Y < (_board[0, 0].Y + (VisibleRepresenation.Texture.Height / 16)))
            {
                Y = _board[0, 0].Y + (VisibleRepresenation.Texture.Height / 16);
                Velocity *= new Vector3(1, -1, 0);
            }

            if (X > (_board[(BOARD_WIDTH - 1), 0].X - (VisibleRepresenation.Texture.Width / 16)))
            {
                X = _board[(BOARD_WIDTH - 1), 0].X - (VisibleRepresenation.Texture.Width / 16);
                Velocity *= new Vector3(-1, 1, 0);
            }
            if (X < (_board[0, 0].X + (VisibleRepresenation.Texture.Width / 16)))
            {
                X = _board[0, 0].X + (VisibleRepresenation.Texture.Width / 16);
                Velocity *= new Vector3(-1, 1, 0);
            }
        }
        #endregion

        #region Collision methods
        /// <summary>
        /// For every other ball whose circle overlaps this one, the two bounce elastically with
        /// equal masses. Both velocities are then normalised and rescaled, so each leaves at speed
        /// 150. A Regular ball that started at 200 therefore slows to 150 after its first contact.
        /// This ball is skipped by reference comparison.
        /// </summary>
        private void CheckBallCollision(ref PositionedObjectList<Ball> mBalls)
        {
            foreach (Ball entry in mBalls)
            {
                if (this != entry)
                {
                    if (Collision.CollideAgainstBounce(entry.Collision, 1, 1, 1))
                    {
                        Vector3 temp1 = Velocity;
                        Vector3 temp2 = entry.Velocity;

                        ZVelocity = 0;
                        entry.ZVelocity = 0;

                        temp1.Normalize();
                        temp2.Normalize();

                        temp1 *= 150;
                        temp2 *= 150;

                        Velocity = temp1;
                        entry.Velocity = temp2;
                    }
                }
            }
        }


        /// <summary>
        /// In each of the two lists, the first block this ball bounces off causes every block in
        /// that list to be destroyed, and the scan of that list stops. An empty list is skipped.
        /// </summary>
        private void CheckBuildingCollisionRegular(ref PositionedObjectList<BuildingBlock> DirectionOne, ref PositionedObjectList<BuildingBlock> DirectionTwo)
        {
            if (DirectionOne.Count != 0)
            {
                foreach (BuildingBlock building in DirectionOne)
                {
                    if (Collision.CollideAgainstBounce(building.Collision, 0.0f, 1, 1))
                    {
                        // Counting down from Count keeps each index i - 1 valid even if destroying
                        // a block removes it from the list. The break after the loop stops the
                        // foreach from going on over the destroyed blocks.
                        for (int i = DirectionOne.Count; i > 0; i--)
                        {
                            DirectionOne[i - 1].Destroy();
                        }
                        break;
                    }
                }
            }
            if (DirectionTwo.Count != 0)
            {
                foreach (BuildingBlock building in DirectionTwo)
                {
                    if (Collision.CollideAgainstBounce(building.Collision, 0.0f, 1, 1))
                    {
                        for (int i = DirectionTwo.Count; i > 0; i--)
                        {
                            DirectionTwo[i - 1].Destroy();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Works like the Regular check, except that on DirectionOne each destroyed block also
        /// spawns a Split ball at this ball's position moving opposite to it. Hitting a three-block
        /// list therefore adds three balls to mBalls. Blocks in DirectionTwo are only destroyed.
        /// </summary>
        private void CheckBuildingCollisionSplit(ref PositionedObjectList<BuildingBlock> DirectionOne, ref PositionedObjectList<BuildingBlock> DirectionTwo, ref PositionedObjectList<Ball> mBalls)
        {
            if (DirectionOne.Count != 0)
            {
                foreach (BuildingBlock building in DirectionOne)
                {
                    if (Collision.CollideAgainstBounce(building.Collision, 0.0f, 1, 1))
                    {
                        for (int i = DirectionOne.Count; i > 0; i--)
                        {
                            DirectionOne[i - 1].Destroy();
                            // The next two lines overwrite the random position and velocity this
                            // ball received in its own Initialize.
                            Ball newBall = new Ball(contentManagerName, Ball.BallType.Split);
                            newBall.Position = Position;
                            newBall.Velocity = Velocity * -1;
                            mBalls.Add(newBall);
                        }
                        break;
                    }
                }
            }
            if (DirectionTwo.Count != 0)
            {
                foreach (BuildingBlock building in DirectionTwo)
                {
                    if (Collision.CollideAgainstBounce(building.Collision, 0.0f, 1, 1))
                    {
                        for (int i = DirectionTwo.Count; i > 0; i--)
                        {
                            DirectionTwo[i - 1].Destroy();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Bounces off each finished wall in turn; the bounce moves the ball itself, so the overlap
        /// result is not kept.
        /// </summary>
        private void CheckWallsCollision(ref PositionedObjectList<BuildingBlock> finishedWalls)
        {
            foreach (BuildingBlock building in finishedWalls)
            {
                Collision.CollideAgainstBounce(building.Collision, 0.0f, 1, 1);
            }
        }
        #endregion

        #region Quarantine methods
        /// <summary>
        /// Recursive flood fill from tile (i, j). A tile off the board, already checked or holding
        /// a wall counts as boundary and returns true. Any other tile is marked checked and fails
        /// if another ball touches it. Otherwise it recurses right, left, up and down, stopping at
        /// the first neighbour that fails. True means no other ball is in the wall-free region.
        /// HasChecked flags stay set afterwards, and after a failure part of the region stays
        /// unmarked.
        /// </summary>
        public bool QuarantineCheck(int i, int j, int BOARD_WIDTH, int BOARD_HEIGHT, ref Tile[,] _board, ref PositionedObjectList<Ball> balls)
        {
            if (i >= 0 && i < BOARD_WIDTH && j >= 0 && j < BOARD_HEIGHT && _board[i, j].HasChecked == false && _board[i, j].WallBuilt == false)
            {
                _board[i, j].HasChecked = true;

                if (CheckBallAlone(i, j, ref _board, ref balls))
                {
                    // On a 2 by 1 board with no walls and this ball alone, (0,0) recurses to
                    // (1,0), whose neighbours are all off the board or checked, so both return
                    // true. Recursion depth can reach the number of tiles in the region.
                    if (QuarantineCheck(i + 1, j, BOARD_WIDTH, BOARD_HEIGHT, ref _board, ref balls))
                    {
                        if (QuarantineCheck(i - 1, j, BOARD_WIDTH, BOARD_HEIGHT, ref _board, ref balls))
                        {
                            if (QuarantineCheck(i, j + 1, BOARD_WIDTH, BOARD_HEIGHT, ref _board, ref balls))
                            {
                                if (QuarantineCheck(i, j - 1, BOARD_WIDTH, BOARD_HEIGHT, ref _board, ref balls))
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Scans row by row, with j outer and i inner, building each tile's box as its sprite
        /// centre plus or minus ScaleX and ScaleY, with a Z span of 2. It returns the first box
        /// that contains or touches the ball's position, so a point on an edge shared by two tiles
        /// returns the tile met first in that order. Returns null when the ball is on no tile.
        /// </summary>
        public Tile CheckBallOnTile(int BOARD_WIDTH, int BOARD_HEIGHT, ref Tile[,] _board)
        {
            for (int j = 0; j < BOARD_HEIGHT; j++)
            {
                for (int i = 0; i < BOARD_WIDTH; i++)
                {
                    float maxX = _board[i, j].VisibleRepresentation.X + _board[i, j].VisibleRepresentation.ScaleX;
                    float minX = _board[i, j].VisibleRepresentation.X - _board[i, j].VisibleRepresentation.ScaleX;

                    float maxY = _board[i, j].VisibleRepresentation.Y + _board[i, j].VisibleRepresentation.ScaleY;
                    float minY = _board[i, j].VisibleRepresentation.Y - _board[i, j].VisibleRepresentation.ScaleY;

                    BoundingBox box = new BoundingBox(new Vector3(minX, minY, _board[i, j].VisibleRepresentation.Z - 1),
                        new Vector3(maxX, maxY, _board[i, j].VisibleRepresentation.Z + 1));

                    if (box.Contains(Position) != ContainmentType.Disjoint)
                    {
                        return _board[i, j];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when no other ball's circle overlaps the tile's collision shape. This ball is
        /// excluded, so it never counts against its own region.
        /// </summary>
        private bool CheckBallAlone(int i, int j, ref Tile[,] _board, ref PositionedObjectList<Ball> mBalls)
        {
            foreach (Ball entry in mBalls)
            {
                if (this != entry)
                {
                    if (entry.Collision.CollideAgainst(_board[i, j].Collision))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
