/*
 * Runs one round of a grid-filling game on a 35 by 18 board of tiles. The player presses A on the
 * tile under a cursor to start a wall, and bouncing balls move around the board. Activity is the
 * per-frame entry point: it reads input, grows any wall under construction by one block per 0.09
 * seconds through CheckWallStatus, then moves the balls and bounces them off walls in
 * CheckCollisions. A ball that touches an unfinished wall half destroys that half and costs a
 * life. Once both halves stop, the wall's tiles are marked built, ball-free regions beside it are
 * flood-filled, and fully enclosed wall blocks leave the quad tree that collision queries use. All
 * of this shares the tile array, the two build lists, the create flags, canBuild and the quad
 * tree, so Initialize must run before Activity, and Destroy ends the board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlatRedBall;
using FlatRedBall.Math;
using FlatRedBall.Math.Geometry;
using Microsoft.Xna.Framework;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.Input;
using Quarantine.Screens;
using Quarantine.Entities.Core;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using FlatRedBall.Instructions;

namespace Quarantine.Entities
{
	public class GameBoard
    {
        #region Fields
        /// <summary>
        /// Grid size in tiles; 35 by 18 gives the 630 cells that GetPercentFilled divides by.
        /// </summary>
        public const int BOARD_WIDTH = 35;
        public const int BOARD_HEIGHT = 18;
        /// <summary>
        /// World-space shift added to every tile position in CreateBoard after the camera half-size
        /// is subtracted.
        /// </summary>
        private const int X_FIELD_OFFSET = 93;
        private const int Y_FIELD_OFFSET = 62;
        /// <summary>
        /// Seconds between growth steps of a wall under construction, and also the delay before the
        /// first step after a click.
        /// </summary>
        private const float TIME_INTERVAL = 0.09f;
        /// <summary>
        /// Presence modes set by the three difficulty initializers for a profile signed in to Live.
        /// </summary>
        private const GamerPresenceMode STANDARD_PRESENCE = (GamerPresenceMode)22;
        private const GamerPresenceMode BIOHAZARD_PRESENCE = (GamerPresenceMode)23;
        private const GamerPresenceMode OUTBREAK_PRESENCE = (GamerPresenceMode)25;
        private string contentManagerName;
        private Camera camera;
        private InputObject gamePad;
        /// <summary>
        /// Every ball on the board; Split balls that hit an unfinished wall add more balls during
        /// play.
        /// </summary>
        PositionedObjectList<Ball> mBallsInPlay;
        /// <summary>
        /// Blocks of the wall half that grows toward higher grid indices (tinted green); its last
        /// element is the growing tip.
        /// </summary>
        PositionedObjectList<BuildingBlock> buildDirectionOne = new PositionedObjectList<BuildingBlock>();
        /// <summary>
        /// Blocks of the half that grows toward lower grid indices (tinted red), starting one tile
        /// before the clicked one.
        /// </summary>
        PositionedObjectList<BuildingBlock> buildDirectionTwo = new PositionedObjectList<BuildingBlock>();
        /// <summary>
        /// Completed wall blocks; they sit in the quad tree for ball collisions and block later
        /// clicks over their area.
        /// </summary>
        PositionedObjectList<BuildingBlock> finishedWalls = new PositionedObjectList<BuildingBlock>();
        /// <summary>
        /// Scratch list used only inside GetNewCollisions to hold enclosed blocks until they are
        /// removed and destroyed.
        /// </summary>
        PositionedObjectList<BuildingBlock> mCollisionTiles = new PositionedObjectList<BuildingBlock>();
        /// <summary>
        /// Tile grid indexed [column i, row j]; CreateBoard lays it out so X grows with i and Y
        /// grows with j.
        /// </summary>
        Tile[,] _board;
        private CustomCursor cCursor;
        /// <summary>
        /// Half of the camera's orthogonal width and height, truncated to int, used to centre the
        /// board.
        /// </summary>
        int CENTER_OF_BOARD_X, CENTER_OF_BOARD_Y;
        /// <summary>
        /// True while the matching wall half is still growing; when both are false no wall is being
        /// built and a new click is accepted.
        /// </summary>
        bool createInDirectionOne = false;
        bool createInDirectionTwo = false;
        QuadTree quadTree;
        double timeToExecute;
        int percentFilled;
        /// <summary>
        /// Starts from the level number, but each difficulty initializer replaces it with the ball
        /// count; once it reaches 0, Activity stops controller vibration.
        /// </summary>
        int livesLeft = StaticVariables.levelNumber;
        int timeLeft;
        /// <summary>
        /// Time at which GetTimeLeft may next take a second off; it is set at construction, so the
        /// first call after that counts down at once.
        /// </summary>
        double timerHelper = TimeManager.CurrentTime;
        private AxisAlignedRectangle boardOutline;
        /// <summary>
        /// Orientation of the current wall, copied from the cursor on the click that started it.
        /// </summary>
        bool isVertical = false;
        /// <summary>
        /// Cleared by CheckBuildingVsFinished when a growing tip runs into an existing wall;
        /// CheckWallStatus finalizes that half and sets the flag back to true before the other half
        /// is checked.
        /// </summary>
        bool canBuild = true;
        /// <summary>
        /// Grid cell the current wall started from; its column (vertical wall) or row (horizontal
        /// wall) is where the flood fill after the wall begins.
        /// </summary>
        int beginCheckI, beginCheckJ;
        /// <summary>
        /// Set false in HandleInput when the cursor is over a finished wall, and restored to true
        /// at the end of every A press.
        /// </summary>
        bool validClick = true;
        /// <summary>
        /// Quarantine-type balls not yet quarantined; the initializers set it and it drops when a
        /// new wall traps one.
        /// </summary>
        public int qGermsInPlay;
        EmitterList emitterList;
        Emitter emitter;
        public bool DoneBuilding
        {
            // The board is idle when neither wall half is growing.
            get
            {
                if (createInDirectionOne == false && createInDirectionTwo == false)
                    return true;
                else
                    return false;
            }
        }
        private SoundEffect germHitEngine;
        private SoundEffectInstance germHitInstance;
        #endregion

        /// <summary>
        /// Only stores the content manager name and the camera; nothing is created until
        /// Initialize.
        /// </summary>
        public GameBoard(string contentManagerName, Camera cameraToUse)
        {
            this.contentManagerName = contentManagerName;
            camera = cameraToUse;
        }

        /// <summary>
        /// Order matters here: the tiles must exist before CreateQuadTree reads the scale of tile
        /// 0,0, and mBallsInPlay must exist before CreateBalls fills it.
        /// </summary>
        public void Initialize()
        {
            _board = new Tile[BOARD_WIDTH, BOARD_HEIGHT];
            CreateBoard();
            mBallsInPlay = new PositionedObjectList<Ball>();
            CreateBalls();
            cCursor = new CustomCursor("Content\\pointer", contentManagerName, camera);
            CreateQuadTree();
            gamePad = new InputObject();
            // The hit sound is loaded into the global content manager and played through a single
            // instance at a fixed low volume.
            germHitEngine = FlatRedBallServices.Load<SoundEffect>(@"Content/Audio/Hit 03", FlatRedBallServices.GlobalContentManager);
            germHitInstance = germHitEngine.CreateInstance();
            germHitInstance.Volume = .155f;
        }

        public void Activity()
        {
            // Controller state is refreshed first so that HandleInput sees this frame's presses.
            gamePad.Activity();
            HandleInput();
            // Growth is throttled to at most one step per TIME_INTERVAL, however many frames pass.
            if (TimeManager.CurrentTime >= timeToExecute)
            {
                // The same call both grows or finalizes the halves and, once both have stopped,
                // runs the flood fill.
                if (createInDirectionOne || createInDirectionTwo)
                {
                    CheckWallStatus();
                }
                // Rescheduled even when no wall is growing; HandleInput resets it on a new click
                // anyway.
                timeToExecute = TimeManager.CurrentTime + TIME_INTERVAL;
            }

            // Ball movement and collisions run every frame, independent of the growth timer.
            CheckCollisions();
            // Stops any rumble started by a wall hit once no lives remain.
            if (livesLeft <= 0)
            {
                gamePad.StopVibration();
            }
        }

        /// <summary>
        /// Tears down everything the board created: balls, all 630 tiles, finished walls, any
        /// half-built wall blocks and the cursor.
        /// </summary>
        public void Destroy()
        {
            for (int i = mBallsInPlay.Count - 1; i >= 0; i--)
            {
                mBallsInPlay[i].Destroy();
            }

            for (int i = 0; i < BOARD_WIDTH; i++)
            {
                for (int j = 0; j < BOARD_HEIGHT; j++)
                {
                    _board[i, j].Destroy();
                }
            }
            for (int i = finishedWalls.Count - 1; i >= 0; i--)
            {
                finishedWalls[i].Destroy();
            }

            // A wall still under construction when the board ends is destroyed as well.
            if (buildDirectionOne.Count != 0)
            {
                for (int i = buildDirectionOne.Count - 1; i >= 0; i--)
                {
                    buildDirectionOne[i].Destroy();
                }
            }
            if (buildDirectionTwo.Count != 0)
            {
                for (int i = buildDirectionTwo.Count - 1; i >= 0; i--)
                {
                    buildDirectionTwo[i].Destroy();
                }
            }

            cCursor.Destroy();
        }

        /// <summary>
        /// Lays tiles edge to edge. Expanding the X formula gives 93 - CENTER_OF_BOARD_X + i * 2 *
        /// ScaleX, because the i and -0.5 * 2 * i terms cancel. Column spacing is therefore one
        /// full tile width (2 * ScaleX), and Y works the same way with 62 and ScaleY.
        /// </summary>
        private void CreateBoard()
        {
            CENTER_OF_BOARD_X = (int)camera.OrthogonalWidth / 2;
            CENTER_OF_BOARD_Y = (int)camera.OrthogonalHeight / 2;
            for (int i = 0; i < BOARD_WIDTH; i++)
            {
                for (int j = 0; j < BOARD_HEIGHT; j++)
                {
                    var tile = new Tile(contentManagerName);
                    tile.X = i - CENTER_OF_BOARD_X + X_FIELD_OFFSET + (i * (tile.VisibleRepresentation.ScaleX - .5f) * 2f);
                    tile.Y = j - CENTER_OF_BOARD_Y + Y_FIELD_OFFSET + (j * (tile.VisibleRepresentation.ScaleY - .5f) * 2f);
                    // Each tile keeps its own grid indices so that later code can go from a tile
                    // back to its slot in _board.
                    tile.ArrayI = i;
                    tile.ArrayJ = j;
                    _board[i, j] = tile;
                }
            }
        }

        /// <summary>
        /// Difficulty 1, 2 or 3 picks the ball mix and the timer; any other value creates no balls
        /// and leaves livesLeft and timeLeft at their field values.
        /// </summary>
        private void CreateBalls()
        {
            switch (StaticVariables.Difficulty)
            {
                case 1:
                    InitializeStandardDifficulty();
                    break;
                case 2:
                    InitializeBiohazardDifficulty();
                    break;
                case 3:
                    InitializeOutbreakDifficulty();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sizes the quad tree from the scale of tile 0,0, so all tiles are taken to share one
        /// size.
        /// </summary>
        private void CreateQuadTree()
        {
            // Have to use this to calculate width and height, since these are just regular (float) numbers.
            float width = (_board[0, 0].VisibleRepresentation.ScaleX * BOARD_WIDTH) / 2;
            float height = (_board[0, 0].VisibleRepresentation.ScaleY * BOARD_HEIGHT) / 2;
            // Subtract 308 to start drawing quadtree at proper place, since we are only drawing tiles, and our balls are bigger. This way the tiles don't inherit the
            // balls, it's opposite.
            // Also have to subtract 162 (half the screen height) to start drawing at the proper place
            Vector2 pos = new Vector2(width - 308, height - 162);
            // Make sure quadtree is created to the total size of the game area - minus a few tiles, to account for the balls and such.
            Vector2 size = new Vector2((_board[0, 0].VisibleRepresentation.ScaleX * BOARD_WIDTH), (_board[0, 0].VisibleRepresentation.ScaleY * BOARD_HEIGHT) - 8);
            quadTree = new QuadTree(pos, size, 0, 3);
        }

        /// <summary>
        /// Places the first block of each wall half. Direction one starts on the clicked tile.
        /// Direction two starts on the neighbour at index minus one: the row below for a vertical
        /// wall, the column to the left for a horizontal one. If the clicked tile is on row or
        /// column 0, or that neighbour already holds a wall, direction two is switched off and only
        /// direction one grows.
        /// </summary>
        private void CreateNewWall(Tile tileToStart, bool isVertical)
        {
            // Might have to do this since based on which direction the player started clicking,
            // we want to make sure we always fill in the top most wall as direction two. This will eliminate
            // checking for which direction the balls are moving, and determing which wall to kill first.
            if (isVertical)
            {
                var newBlock = new BuildingBlock(contentManagerName);
                // Blocks take their world positions from the tiles, so every block lines up with
                // the grid.
                newBlock.Position = new Vector3(_board[tileToStart.ArrayI, tileToStart.ArrayJ].X, _board[tileToStart.ArrayI, tileToStart.ArrayJ].Y, 0);
                // if it's not at the top of the board, then create a 2nd block, since we are filling in two directions
                if (tileToStart.ArrayJ > 0)
                {
                    if (_board[tileToStart.ArrayI, tileToStart.ArrayJ - 1].WallBuilt == false)
                    {
                        var newBlock2 = new BuildingBlock(contentManagerName);
                        newBlock2.Position = new Vector3(_board[tileToStart.ArrayI, tileToStart.ArrayJ - 1].X, _board[tileToStart.ArrayI, tileToStart.ArrayJ - 1].Y, 0);
                        newBlock2.ArrayI = tileToStart.ArrayI;
                        newBlock2.ArrayJ = tileToStart.ArrayJ - 1;
                        newBlock2.VisibleRepresentation.Red = 1;
                        newBlock2.VisibleRepresentation.ColorOperation = ColorOperation.Texture;
                        newBlock2.DirectionOne = false;
                        newBlock2.IsVertical = isVertical;
                        buildDirectionTwo.Add(newBlock2);
                    }
                    else
                        createInDirectionTwo = false;
                }
                else
                    createInDirectionTwo = false;
                newBlock.ArrayI = tileToStart.ArrayI;
                newBlock.ArrayJ = tileToStart.ArrayJ;
                newBlock.VisibleRepresentation.Green = 1;
                newBlock.VisibleRepresentation.ColorOperation = ColorOperation.Texture;
                newBlock.DirectionOne = true;
                newBlock.IsVertical = isVertical;
                buildDirectionOne.Add(newBlock);
                // Remembered for the flood fill that CheckWallStatus runs once both halves have
                // stopped.
                beginCheckI = tileToStart.ArrayI;
                beginCheckJ = tileToStart.ArrayJ;
            }
            else
            {
                var newBlock = new BuildingBlock(contentManagerName);
                newBlock.Position = new Vector3(_board[tileToStart.ArrayI, tileToStart.ArrayJ].X, _board[tileToStart.ArrayI, tileToStart.ArrayJ].Y, 0);
                // Horizontal case: the second half starts in the column to the left, and only if
                // that column exists and is not already a wall.
                if (tileToStart.ArrayI > 0)
                {
                    if (_board[tileToStart.ArrayI - 1, tileToStart.ArrayJ].WallBuilt == false)
                    {
                        var newBlock2 = new BuildingBlock(contentManagerName);
                        newBlock2.Position = new Vector3(_board[tileToStart.ArrayI - 1, tileToStart.ArrayJ].X, _board[tileToStart.ArrayI - 1, tileToStart.ArrayJ].Y, 0);
                        newBlock2.ArrayI = tileToStart.ArrayI - 1;
                        newBlock2.ArrayJ = tileToStart.ArrayJ;
                        newBlock2.VisibleRepresentation.Red = 1;
                        newBlock2.VisibleRepresentation.ColorOperation = ColorOperation.Texture;
                        newBlock2.DirectionOne = false;
                        newBlock2.IsVertical = isVertical;
                        buildDirectionTwo.Add(newBlock2);
                    }
                    else
                        createInDirectionTwo = false;
                }
                else
                    createInDirectionTwo = false;
                newBlock.ArrayI = tileToStart.ArrayI;
                newBlock.ArrayJ = tileToStart.ArrayJ;
                newBlock.VisibleRepresentation.Green = 1;
                newBlock.VisibleRepresentation.ColorOperation = ColorOperation.Texture;
                newBlock.DirectionOne = true;
                newBlock.IsVertical = isVertical;
                buildDirectionOne.Add(newBlock);
                beginCheckI = tileToStart.ArrayI;
                beginCheckJ = tileToStart.ArrayJ;
            }
        }

        /// <summary>
        /// Called every TIME_INTERVAL while a wall is being built. Each half either grows one block
        /// past its tip or is finalized: its blocks are marked in place, their tiles are set
        /// WallBuilt, they enter the quad tree and move to finishedWalls, and the half's flag is
        /// cleared. A half is finalized when it reaches the board edge, when its next tile already
        /// holds a wall, or when its flag is already false. Once both halves are done, regions cut
        /// off without balls are filled and quarantine balls are rechecked.
        /// </summary>
        private void CheckWallStatus()
        {
            if (isVertical == true)
            {
                // The ScaleY / 2 on both sides cancels, so this asks whether the tip is still
                // below the top row (j = BOARD_HEIGHT - 1). That keeps the j + 1 look-ahead in
                // CheckBuildingVsFinished inside the grid.
                if (createInDirectionOne && buildDirectionOne.Last.Y + (buildDirectionOne.Last.VisibleRepresentation.ScaleY / 2) < _board[0, BOARD_HEIGHT - 1].Y + (buildDirectionOne.Last.VisibleRepresentation.ScaleY / 2))
                {
                    // May clear canBuild and createInDirectionOne if the tile above the tip is
                    // already a wall.
                    CheckBuildingVsFinished(buildDirectionOne.Last, isVertical);
                    // if not valid build, kill direction one and not being drawn anymore
                    // else, continue on drawing
                    if (canBuild)
                    {
                        var newBlock = new BuildingBlock(contentManagerName);
                        // Each new block sits one full block height (2 * ScaleY) further on,
                        // matching the tile spacing from CreateBoard.
                        newBlock.Position = new Vector3(buildDirectionOne.Last.X, buildDirectionOne.Last.Y + (newBlock.VisibleRepresentation.ScaleY * 2), 0);
                        newBlock.VisibleRepresentation.Green = 1;
                        newBlock.VisibleRepresentation.ColorOperation = ColorOperation.Texture;
                        newBlock.ArrayI = buildDirectionOne.Last.ArrayI;
                        newBlock.ArrayJ = buildDirectionOne.Last.ArrayJ + 1;
                        newBlock.DirectionOne = true;
                        newBlock.IsVertical = isVertical;
                        buildDirectionOne.Add(newBlock);
                    }
                    else
                    {
                        foreach (BuildingBlock block in buildDirectionOne)
                        {
                            block.InPlace = true;
                            // Marking the tile WallBuilt makes later clicks, wall tips and flood
                            // fills treat it as wall.
                            _board[block.ArrayI, block.ArrayJ].WallBuilt = true;
                            quadTree.placeObject(block);
                        }
                        finishedWalls.AddRange(buildDirectionOne);
                        buildDirectionOne.Clear();
                        createInDirectionOne = false;
                        // Reset here so that this half's stop does not carry over into the other
                        // half's check.
                        canBuild = true;
                    }
                }
                else
                {
                    // Reached when the tip is on the last row or the half has already stopped.
                    // After an earlier stop or a ball hit the list is empty, so this loop does
                    // nothing and only the flag is cleared again.
                    foreach (BuildingBlock block in buildDirectionOne)
                    {
                        block.InPlace = true;
                        _board[block.ArrayI, block.ArrayJ].WallBuilt = true;
                        quadTree.placeObject(block);
                    }
                    finishedWalls.AddRange(buildDirectionOne);
                    buildDirectionOne.Clear();
                    createInDirectionOne = false;
                }
                // Mirror of direction one: the half keeps going while its tip is above row 0, so
                // the j - 1 look-ahead stays in range.
                if (createInDirectionTwo && buildDirectionTwo.Last.Y + (buildDirectionTwo.Last.VisibleRepresentation.ScaleY / 2) > _board[0, 0].Y + (buildDirectionTwo.Last.VisibleRepresentation.ScaleY / 2))
                {
                    CheckBuildingVsFinished(buildDirectionTwo.Last, isVertical);
                    // if not valid build, kill direction one and not being drawn anymore
                    // else, continue on drawing
                    if (canBuild)
                    {
                        var newBlock = new BuildingBlock(contentManagerName);
                        // Steps one block height down, toward row 0.
                        newBlock.Position = new Vector3(buildDirectionTwo.Last.X, buildDirectionTwo.Last.Y - (newBlock.VisibleRepresentation.ScaleY * 2), 0);
                        newBlock.VisibleRepresentation.Red = 1;
                        newBlock.VisibleRepresentation.ColorOperation = ColorOperation.Texture;
                        newBlock.ArrayI = buildDirectionTwo.Last.ArrayI;
                        newBlock.ArrayJ = buildDirectionTwo.Last.ArrayJ - 1;
                        newBlock.DirectionOne = false;
                        newBlock.IsVertical = isVertical;
                        buildDirectionTwo.Add(newBlock);
                    }
                    else
                    {
                        foreach (BuildingBlock block in buildDirectionTwo)
                        {
                            block.InPlace = true;
                            _board[block.ArrayI, block.ArrayJ].WallBuilt = true;
                            quadTree.placeObject(block);
                        }
                        finishedWalls.AddRange(buildDirectionTwo);
                        buildDirectionTwo.Clear();
                        createInDirectionTwo = false;
                        canBuild = true;
                    }
                }
                else
                {
                    foreach (BuildingBlock block in buildDirectionTwo)
                    {
                        block.InPlace = true;
                        _board[block.ArrayI, block.ArrayJ].WallBuilt = true;
                        quadTree.placeObject(block);
                    }
                    finishedWalls.AddRange(buildDirectionTwo);
                    buildDirectionTwo.Clear();
                    createInDirectionTwo = false;
                }
            }
            else
            {
                // Horizontal walls compare grid indices directly: direction one grows while its
                // tip is left of the last column.
                if (createInDirectionOne && buildDirectionOne.Last.ArrayI < (BOARD_WIDTH - 1))
                {
                    CheckBuildingVsFinished(buildDirectionOne.Last, isVertical);
                    // if not valid build, kill direction one and not being drawn anymore
                    // else, continue on drawing
                    if (canBuild)
                    {
                        var newBlock = new BuildingBlock(contentManagerName);
                        // Steps one block width to the right, matching the column spacing.
                        newBlock.Position = new Vector3(buildDirectionOne.Last.X + (newBlock.VisibleRepresentation.ScaleX * 2), buildDirectionOne.Last.Y, 0);
                        newBlock.VisibleRepresentation.Green = 1;
                        newBlock.VisibleRepresentation.ColorOperation = ColorOperation.Texture;
                        newBlock.ArrayI = buildDirectionOne.Last.ArrayI + 1;
                        newBlock.ArrayJ = buildDirectionOne.Last.ArrayJ;
                        newBlock.DirectionOne = true;
                        newBlock.IsVertical = isVertical;
                        buildDirectionOne.Add(newBlock);
                    }
                    else
                    {
                        foreach (BuildingBlock block in buildDirectionOne)
                        {
                            block.InPlace = true;
                            _board[block.ArrayI, block.ArrayJ].WallBuilt = true;
                            quadTree.placeObject(block);
                        }
                        finishedWalls.AddRange(buildDirectionOne);
                        buildDirectionOne.Clear();
                        createInDirectionOne = false;
                        canBuild = true;
                    }
                }
                else
                {
                    foreach (BuildingBlock block in buildDirectionOne)
                    {
                        block.InPlace = true;
                        _board[block.ArrayI, block.ArrayJ].WallBuilt = true;
                        quadTree.placeObject(block);
                    }
                    finishedWalls.AddRange(buildDirectionOne);
                    buildDirectionOne.Clear();
                    createInDirectionOne = false;
                }
                if (createInDirectionTwo)
                {
                    // Direction two stops once its tip reaches column 0.
                    if (buildDirectionTwo.Last.ArrayI > 0)
                    {
                        CheckBuildingVsFinished(buildDirectionTwo.Last, isVertical);
                        // if not valid build, kill direction one and not being drawn anymore
                        // else, continue on drawing
                        if (canBuild)
                        {
                            var newBlock = new BuildingBlock(contentManagerName);
                            // Steps one block width to the left, toward column 0.
                            newBlock.Position = new Vector3(buildDirectionTwo.Last.X - (newBlock.VisibleRepresentation.ScaleX * 2), buildDirectionTwo.Last.Y, 0);
                            newBlock.VisibleRepresentation.Red = 1;
                            newBlock.VisibleRepresentation.ColorOperation = ColorOperation.Texture;
                            newBlock.ArrayI = buildDirectionTwo.Last.ArrayI - 1;
                            newBlock.ArrayJ = buildDirectionTwo.Last.ArrayJ;
                            newBlock.IsVertical = isVertical;
                            buildDirectionTwo.Add(newBlock);
                        }
                        else
                        {
                            foreach (BuildingBlock block in buildDirectionTwo)
                            {
                                block.InPlace = true;
                                _board[block.ArrayI, block.ArrayJ].WallBuilt = true;
                                quadTree.placeObject(block);
                            }
                            finishedWalls.AddRange(buildDirectionTwo);
                            buildDirectionTwo.Clear();
                            createInDirectionTwo = false;
                            canBuild = true;
                        }
                    }
                    else
                    {
                        foreach (BuildingBlock block in buildDirectionTwo)
                        {
                            block.InPlace = true;
                            _board[block.ArrayI, block.ArrayJ].WallBuilt = true;
                            quadTree.placeObject(block);
                        }
                        finishedWalls.AddRange(buildDirectionTwo);
                        buildDirectionTwo.Clear();
                        createInDirectionTwo = false;
                    }
                }
            }
            // This will take care of the quarantined balls right away, instead of waiting for them to hit the wall
            if (createInDirectionOne == false && createInDirectionTwo == false && isVertical == true)
            {
                for (int j = 0; j < BOARD_HEIGHT; j++)
                {
                    if (beginCheckI > 0)
                    {
                        // floodFill4 leaves HasChecked marks on the tiles it visited, and
                        // DrawNewTiles needs those marks to know which tiles to fill, so the reset
                        // must follow the fill.
                        if (_board[beginCheckI - 1, j].WallBuilt == false && floodFill4(beginCheckI - 1, j) == true)
                            DrawNewTiles(beginCheckI - 1, j);
                        // Without this reset, a later seed in a region that holds a ball would
                        // meet the marked tiles, treat them as boundary, and could fill that
                        // region.
                        ResetTileChecks();
                    }

                    if (beginCheckI < (BOARD_WIDTH - 1))
                    {
                        if (_board[beginCheckI + 1, j].WallBuilt == false && floodFill4(beginCheckI + 1, j) == true)
                            DrawNewTiles(beginCheckI + 1, j);
                        ResetTileChecks();
                    }
                }
                // Stored as the truncated share of the 630 cells now marked WallBuilt.
                percentFilled = GetPercentFilled();
                // Check to see if the added wall has trapped any balls
                GetNewCollisions();

                // Check for any "quarantined balls"
                foreach (Ball ball in mBallsInPlay)
                {
                    // Only Quarantine-type balls not already flagged are tested; each success
                    // lowers qGermsInPlay by one, so it counts down as they are trapped.
                    if (ball.ballType == Ball.BallType.Quarantine && ball.Quarantine == false)
                    {
                        Tile tile = ball.CheckBallOnTile(BOARD_WIDTH, BOARD_HEIGHT, ref _board);
                        // The board and ball list are passed by ref to Ball.QuarantineCheck, and
                        // tile checks are cleared after each ball so that any marks do not reach
                        // the next ball's test.
                        if (ball.QuarantineCheck(tile.ArrayI, tile.ArrayJ, BOARD_WIDTH, BOARD_HEIGHT, ref _board, ref mBallsInPlay))
                        {
                            ball.Quarantine = true;
                            qGermsInPlay--;
                        }
                        ResetTileChecks();
                    }
                }

            }

            // Same steps as the vertical case, seeded for every column from the rows just above
            // and below row beginCheckJ.
            if (createInDirectionOne == false && createInDirectionTwo == false && isVertical == false)
            {

                // Added this little bit in here to take care of the collisions right away.
                for (int i = 0; i < BOARD_WIDTH; i++)
                {
                    if (beginCheckJ < (BOARD_HEIGHT - 1))
                    {
                        if (_board[i, beginCheckJ + 1].WallBuilt == false && floodFill4(i, beginCheckJ + 1) == true)
                            DrawNewTiles(i, beginCheckJ + 1);
                        ResetTileChecks();
                    }

                    if (beginCheckJ > 0)
                    {
                        if (_board[i, beginCheckJ - 1].WallBuilt == false && beginCheckJ > 0 && floodFill4(i, beginCheckJ - 1) == true)
                            DrawNewTiles(i, beginCheckJ - 1);
                        ResetTileChecks();
                    }

                }
                percentFilled = GetPercentFilled();
                // Check to see if the added wall has trapped any balls
                GetNewCollisions();

                // Check for any "quarantined balls"
                foreach (Ball ball in mBallsInPlay)
                {
                    if (ball.ballType == Ball.BallType.Quarantine && ball.Quarantine == false)
                    {
                        Tile tile = ball.CheckBallOnTile(BOARD_WIDTH, BOARD_HEIGHT, ref _board);
                        if (ball.QuarantineCheck(tile.ArrayI, tile.ArrayJ, BOARD_WIDTH, BOARD_HEIGHT, ref _board, ref mBallsInPlay))
                        {
                            ball.Quarantine = true;
                            qGermsInPlay--;
                        }
                        ResetTileChecks();
                    }
                }
            }
        }

        /// <summary>
        /// A new wall can start only while no half is growing, so isVertical stays fixed for the
        /// whole life of a wall.
        /// </summary>
        private void HandleInput()
        {
            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.A) && createInDirectionOne == false && createInDirectionTwo == false)
            {
                isVertical = cCursor.IsVertical;
                // A click over the area of any finished wall block is refused, even if a tile can
                // be found under the cursor.
                if (finishedWalls.Count != 0)
                {
                    foreach (BuildingBlock walls in finishedWalls)
                    {
                        if (FindOpenTile(walls))
                            validClick = false;
                    }
                }


                if (validClick)
                {
                    // Delays the first growth step until one interval after the click.
                    timeToExecute = TimeManager.CurrentTime + TIME_INTERVAL;

                    Tile newTile = findTileMouseIsOn();
                    // This if will catch trying to build a wall that already exists, so we can get rid of things
                    // like the two building blocks at the same spot problem.

                    if (newTile != null && newTile.WallBuilt == false)
                    {
                        // Both flags are set before CreateNewWall, which may clear direction two
                        // if it has no room.
                        createInDirectionOne = true;
                        createInDirectionTwo = true;
                        CreateNewWall(newTile, isVertical);
                    }
                }
                validClick = true;
            }
        }

        /// <summary>
        /// Runs every frame for each ball. The ball bounces off finished walls found through the
        /// quad tree, moves, and is kept on the board, then is tested against the two unfinished
        /// wall halves. A hit on a half plays the hit sound, stops and destroys that half, and
        /// costs one life; for a Split ball it also adds a copy moving the opposite way.
        /// </summary>
        private void CheckCollisions()
        {
            List<BuildingBlock> topBlocks = new List<BuildingBlock>();
            List<BuildingBlock> bottomBlocks = new List<BuildingBlock>();
            List<BuildingBlock> leftBlocks = new List<BuildingBlock>();
            List<BuildingBlock> rightBlocks = new List<BuildingBlock>();
            List<BuildingBlock> upBlocks = new List<BuildingBlock>();
            PositionedObjectList<Ball> extraBalls = new PositionedObjectList<Ball>();

            foreach (Ball ball in mBallsInPlay)
            {
                // The quad tree is queried at the ball's centre and at points 32 units up, down,
                // left and right, so blocks in neighbouring quads are tested too. A block found by
                // more than one query is bounced against more than once.
                Vector2 checkTopBlock = new Vector2(ball.X, ball.Y);
                topBlocks = quadTree.getObjectsInQuad(checkTopBlock);
                foreach (BuildingBlock block in topBlocks)
                {
                    ball.Collision.CollideAgainstBounce(block.Collision, 0f, 1, 1);
                }

                Vector2 checkBottomBlock = new Vector2(ball.X, ball.Y + 32);
                bottomBlocks = quadTree.getObjectsInQuad(checkBottomBlock);
                foreach (BuildingBlock block in bottomBlocks)
                {
                    ball.Collision.CollideAgainstBounce(block.Collision, 0f, 1, 1);
                }

                Vector2 checkUpBlock = new Vector2(ball.X, ball.Y - 32);
                upBlocks = quadTree.getObjectsInQuad(checkUpBlock);
                foreach (BuildingBlock block in upBlocks)
                {
                    ball.Collision.CollideAgainstBounce(block.Collision, 0f, 1, 1);
                }

                Vector2 checkLeftBlock = new Vector2(ball.X - 32, ball.Y);
                leftBlocks = quadTree.getObjectsInQuad(checkLeftBlock);
                foreach (BuildingBlock block in leftBlocks)
                {
                    ball.Collision.CollideAgainstBounce(block.Collision, 0f, 1, 1);
                }

                Vector2 checkRightBlock = new Vector2(ball.X + 32, ball.Y);
                rightBlocks = quadTree.getObjectsInQuad(checkRightBlock);
                foreach (BuildingBlock block in rightBlocks)
                {
                    ball.Collision.CollideAgainstBounce(block.Collision, 0f, 1, 1);
                }

                // Collisions with finished walls are resolved before the ball moves, and
                // KeepInScreen then holds the ball within the board.
                ball.Activity(ref mBallsInPlay, BOARD_WIDTH, BOARD_HEIGHT);
                ball.KeepInScreen(ref _board, BOARD_HEIGHT, BOARD_WIDTH);
                if (createInDirectionOne)
                {
                    foreach (BuildingBlock walls in buildDirectionOne)
                    {
                        if (ball.Collision.CollideAgainstBounce(walls.Collision, 0f, 1, 1))
                        {
                            germHitInstance.Play();
                            createInDirectionOne = false;
                            // Rumbles only when this hit will not take the last life; Activity
                            // stops rumble at zero.
                            if (livesLeft > 1)
                            {
                                gamePad.StartVibration(0.3f);
                            }
                            // Counting down from Count and indexing i - 1 visits every block, last
                            // one first.
                            for (int i = buildDirectionOne.Count; i > 0; i--)
                            {
                                buildDirectionOne[i - 1].Destroy();
                            }

                            // Spawns a new ball basically to seperate the one from 
                            // the colliding objects, or it will sink in since we know one of the colliding objects
                            // got deleted from the scene.
                            if (ball.ballType == Ball.BallType.Split)
                            {
                                // The copy takes the hit ball's position and the reverse of its
                                // velocity.
                                Ball newBall = new Ball(contentManagerName, Ball.BallType.Split);
                                newBall.Position = ball.Position;
                                newBall.Velocity = ball.Velocity;
                                newBall.Velocity *= -1;
                                extraBalls.Add(newBall);
                            }
                            // Each ball can cost at most one life per half per frame, since the
                            // loop breaks after the first hit.
                            livesLeft--;
                            break;
                        }
                    }
                }
                if (createInDirectionTwo)
                {
                    foreach (BuildingBlock walls in buildDirectionTwo)
                    {
                        if (ball.Collision.CollideAgainstBounce(walls.Collision, 0f, 1, 1))
                        {
                            germHitInstance.Play();
                            if (livesLeft > 1)
                            {
                                gamePad.StartVibration(0.3f);
                            }
                            createInDirectionTwo = false;
                            for (int i = buildDirectionTwo.Count; i > 0; i--)
                            {
                                buildDirectionTwo[i - 1].Destroy();
                            }
                            // Spawns a new ball basically to seperate the one from 
                            // the colliding objects, or it will sink in since we know one of the colliding objects
                            // got deleted from the scene.
                            if (ball.ballType == Ball.BallType.Split)
                            {
                                Ball newBall = new Ball(contentManagerName, Ball.BallType.Split);
                                newBall.Position = ball.Position;
                                newBall.Velocity = ball.Velocity;
                                newBall.Velocity *= -1;
                                extraBalls.Add(newBall);
                            }
                            livesLeft--;
                            break;
                        }
                    }
                }
            }

            // New Split balls are gathered in extraBalls and joined to mBallsInPlay only after the
            // foreach over mBallsInPlay has ended.
            if (extraBalls != null)
            {
                mBallsInPlay.AddRange(extraBalls);
                extraBalls.Clear();
            }
        }

        /// <summary>
        /// Looks one tile past a growing tip: toward the higher index for direction one, the lower
        /// index for direction two. If that tile already holds a wall, it clears canBuild and the
        /// matching create flag, so CheckWallStatus finalizes the half on this step instead of
        /// growing into the wall.
        /// </summary>
        private void CheckBuildingVsFinished(BuildingBlock lastBlock, bool isVertical)
        {
            if (isVertical)
            {
                if (lastBlock.DirectionOne)
                {
                    if (_board[lastBlock.ArrayI, lastBlock.ArrayJ + 1].WallBuilt)
                    {
                        canBuild = false;
                        createInDirectionOne = false;
                    }
                }
                if (isVertical && lastBlock.DirectionOne == false && lastBlock.ArrayJ != 0)
                {
                    if (_board[lastBlock.ArrayI, lastBlock.ArrayJ - 1].WallBuilt)
                    {
                        canBuild = false;
                        createInDirectionTwo = false;
                    }
                }
            }
            else
            {
                if (lastBlock.DirectionOne)
                {
                    if (_board[lastBlock.ArrayI + 1, lastBlock.ArrayJ].WallBuilt)
                    {
                        canBuild = false;
                        createInDirectionOne = false;
                    }
                }
                if (isVertical == false && lastBlock.DirectionOne == false && lastBlock.ArrayI >= 0)
                {
                    if (_board[lastBlock.ArrayI - 1, lastBlock.ArrayJ].WallBuilt)
                    {
                        canBuild = false;
                        createInDirectionTwo = false;
                    }
                }
            }
        }

        /// <summary>
        /// Explores the open region containing i, j and returns true only if no ball overlaps any
        /// tile it reaches. Off-board, already checked and walled tiles count as boundary and
        /// return true. The search stops at the first tile with a ball and returns false, so a
        /// failed search can leave part of the region unmarked. Callers fill only on true, when
        /// every tile of the region carries HasChecked.
        /// </summary>
        private bool floodFill4(int i, int j)
        {
            // only need to check if the space is unchecked, and has no wall
            // ignore the wall creation, as we aren't effecting walls just yet.
            if ((i >= 0) && (i < BOARD_WIDTH) && (j >= 0) && (j < BOARD_HEIGHT) &&
                (_board[i, j].HasChecked == false) && _board[i, j].WallBuilt == false)
            {
                // mark the starting board location as checked,
                _board[i, j].HasChecked = true;

                // Use this method to see if the tile we are checking has a ball on it. If so
                // then we can go ahead and continue checking, as the tiles beyond it can or can't have balls on them as well.
                if (CheckBallOnTile(i, j) == true)
                {
                    // always check which of the four neighbours of image[i,j]
                    // should be checked.
                    if (floodFill4(i + 1, j))
                        if (floodFill4(i - 1, j))
                            if (floodFill4(i, j + 1))
                                if (floodFill4(i, j - 1))
                                    return true;
                                else
                                    return false;
                            else
                                return false;
                        else
                            return false;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Returns true when no ball collides with the tile's collision shape, and false as soon as
        /// one does; with no balls in play, every tile counts as empty.
        /// </summary>
        private bool CheckBallOnTile(int i, int j)
        {
            foreach (Ball ball in mBallsInPlay)
            {
                if (ball.Collision.CollideAgainst(_board[i, j].Collision))
                    return false;
            }
            // If we make it through the entire loop, return true.
            return true;
        }

        /// <summary>
        /// Clears HasChecked on all 630 tiles.
        /// </summary>
        private void ResetTileChecks()
        {
            for (int i = 0; i < BOARD_WIDTH; i += 1)
                for (int j = 0; j < BOARD_HEIGHT; j += 1)
                    _board[i, j].HasChecked = false;
        }

        /// <summary>
        /// Fills the region marked by a successful floodFill4. Each marked open tile becomes
        /// WallBuilt and loses its mark, then its four neighbours are visited. An unmarked, walled
        /// or off-board tile ends that branch of the recursion.
        /// </summary>
        private void DrawNewTiles(int i, int j)
        {
            if ((i >= 0) && (i < BOARD_WIDTH) && (j >= 0) && (j < BOARD_HEIGHT) &&
                (_board[i, j].HasChecked == true) && _board[i, j].WallBuilt == false)
            {
                _board[i, j].HasChecked = false;
                _board[i, j].WallBuilt = true;

                DrawNewTiles(i + 1, j);
                DrawNewTiles(i - 1, j);
                DrawNewTiles(i, j + 1);
                DrawNewTiles(i, j - 1);
            }
        }

        /// <summary>
        /// Scans row by row and returns the first tile whose box contains the cursor position. The
        /// box is the sprite centre plus and minus ScaleX and ScaleY, with a depth of Z ± 1.
        /// Returns null when the cursor is off every tile.
        /// </summary>
        private Tile findTileMouseIsOn()
        {
            for (int j = 0; j < BOARD_HEIGHT; j++)
            {
                for (int i = 0; i < BOARD_WIDTH; i++)
                {
                    float maxX = _board[i, j].VisibleRepresentation.X + _board[i, j].VisibleRepresentation.ScaleX;
                    float minX = _board[i, j].VisibleRepresentation.X - _board[i, j].VisibleRepresentation.ScaleX;
                    float maxY = _board[i, j].VisibleRepresentation.Y + _board[i, j].VisibleRepresentation.ScaleY;
                    float minY = _board[i, j].VisibleRepresentation.Y - _board[i, j].VisibleRepresentation.ScaleY;
                    BoundingBox boundingBox = new BoundingBox(
                        new Vector3(minX, minY, _board[i, j].VisibleRepresentation.Z - 1),
                        new Vector3(maxX, maxY, _board[i, j].VisibleRepresentation.Z + 1));
                    if (boundingBox.Contains(cCursor.Position) != ContainmentType.Disjoint)
                        return _board[i, j];
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the same box test as findTileMouseIsOn to one finished wall block's sprite.
        /// </summary>
        private bool FindOpenTile(BuildingBlock mBlock)
        {
            float maxX = mBlock.VisibleRepresentation.X + mBlock.VisibleRepresentation.ScaleX;
            float minX = mBlock.VisibleRepresentation.X - mBlock.VisibleRepresentation.ScaleX;
            float maxY = mBlock.VisibleRepresentation.Y + mBlock.VisibleRepresentation.ScaleY;
            float minY = mBlock.VisibleRepresentation.Y - mBlock.VisibleRepresentation.ScaleY;
            BoundingBox boundingBox = new BoundingBox(
                new Vector3(minX, minY, mBlock.VisibleRepresentation.Z - 1),
                new Vector3(maxX, maxY, mBlock.VisibleRepresentation.Z + 1));
            if (boundingBox.Contains(cCursor.Position) != ContainmentType.Disjoint)
                return true;

            return false;
        }

        /// <summary>
        /// Counts WallBuilt tiles over the 630 (35 × 18) cells and truncates the result. For
        /// example, 200 built tiles give 200 / 630 = 0.317, so 31 percent.
        /// </summary>
        public int GetPercentFilled()
        {
            float maxSpaces = 630, fraction, percentage;
            int takenSpaces = 0;

            for (int i = 0; i < BOARD_WIDTH; i++)
            {
                for (int j = 0; j < BOARD_HEIGHT; j++)
                {
                    if (_board[i, j].WallBuilt)
                        takenSpaces++;
                }
            }

            fraction = (takenSpaces / maxSpaces);
            percentage = fraction * 100;

            return (int)percentage;
        }

        /// <summary>
        /// Lives start equal to the number of balls created and fall by one for each hit on an
        /// unfinished wall.
        /// </summary>
        public int GetLivesLeft()
        {
            return livesLeft;
        }

        /// <summary>
        /// Rebuilds the quad tree from finishedWalls. For each block, counter counts the four sides
        /// that are either the board edge or a WallBuilt tile, including tiles filled by
        /// DrawNewTiles. A block with all four sides covered can no longer be reached by a ball, so
        /// it is destroyed and removed from finishedWalls. Every other block is placed back in the
        /// tree.
        /// </summary>
        private void GetNewCollisions()
        {
            int counter = 0;
            quadTree.clearObjects();
            if (finishedWalls != null)
            {
                foreach (BuildingBlock walls in finishedWalls)
                {
                    int tempI = walls.ArrayI;
                    int tempJ = walls.ArrayJ;

                    //   [x][-][-]    
                    //   [-][ ][-]
                    //   [-][-][-]           item[x]  <- checks to see if we are one of these spots.
                    if (tempI == 0)
                        counter++;
                    //   [-][-][x]    
                    //   [-][ ][-]
                    //   [-][-][-]           item[x]  <- checks to see if we are one of these spots.
                    if (tempI == (GameBoard.BOARD_WIDTH - 1))
                        counter++;
                    //   [-][-][-]    
                    //   [x][ ][-]
                    //   [-][-][-]           item[x]  <- checks to see if we are one of these spots.
                    if (tempJ == 0)
                        counter++;
                    //   [-][-][-]    
                    //   [-][ ][-]
                    //   [-][x][-]           item[x]  <- checks to see if we are one of these spots.
                    if (tempJ == (GameBoard.BOARD_HEIGHT - 1))
                        counter++;
                    //   [x][-][-]    
                    //   [ ][ ][-]
                    //   [-][-][-]           item[x]  <- checks to see if we are one of these spots.
                    if (tempI != 0 && _board[tempI - 1, tempJ].WallBuilt)
                        counter++;

                    //   [-][-][x]    
                    //   [-][ ][ ]
                    //   [-][-][-]           item[x]  <- checks to see if we are one of these spots.
                    if (tempI != (GameBoard.BOARD_WIDTH - 1) && _board[tempI + 1, tempJ].WallBuilt)
                        counter++;
                    //   [-][-][-]    
                    //   [-][ ][ ]
                    //   [-][x][-]           item[x]  <- checks to see if we are one of these spots.
                    if (tempJ != 0 && _board[tempI, tempJ - 1].WallBuilt)
                        counter++;
                    //   [-][x][-]    
                    //   [-][ ][-]
                    //   [-][-][-]           item[x]  <- checks to see if we are one of these spots.
                    if (tempJ != (GameBoard.BOARD_HEIGHT - 1) && _board[tempI, tempJ + 1].WallBuilt)
                        counter++;

                    // Each side adds at most one, because an edge test and its neighbour test
                    // exclude each other, so 4 means fully enclosed. For example, a block in
                    // column 0 with built tiles at i + 1, j - 1 and j + 1 scores 4.
                    if (counter == 4)
                    {
                        mCollisionTiles.Add(walls);
                    }
                    else
                    {
                        quadTree.placeObject(walls);
                    }
                    counter = 0;
                }
            }

            if (mCollisionTiles != null)
            {
                // Enclosed blocks are taken out of finishedWalls and destroyed only after the
                // scan, walking the scratch list from its end.
                for (int i = mCollisionTiles.Count - 1; i >= 0; i--)
                {
                    finishedWalls.Remove(mCollisionTiles[i]);
                    mCollisionTiles[i].Destroy();
                }
            }
            // Leaves the scratch list empty for the next call.
            mCollisionTiles.Clear();
        }

        /// <summary>
        /// Stops rumble before raising the shared restart flag.
        /// </summary>
        private void RestartGame()
        {
            gamePad.StopVibration();
            StaticVariables.restartGame = true;
        }

        /// <summary>
        /// Standard difficulty creates levelNumber + 2 balls with 180 seconds on the clock. Integer
        /// division gives (n - 5) / 5 Quarantine and (n - 3) / 3 Split balls, and the rest are
        /// Regular. At level 8 that is 10 balls: 1 Quarantine, 2 Split and 7 Regular. At level 1
        /// there are 3 balls; -2 / 5 and 0 / 3 both truncate to 0, so all 3 are Regular.
        /// </summary>
        private void InitializeStandardDifficulty()
        {
            int amountOfBalls = StaticVariables.levelNumber + 2;
            int regularAmount = 0, splitAmount = 0, quarantineAmount = 0;
            timeLeft = 180;
            regularAmount = amountOfBalls;
            quarantineAmount = (amountOfBalls - 5) / 5;
            splitAmount = (amountOfBalls - 3) / 3;

            regularAmount -= quarantineAmount;
            regularAmount -= splitAmount;

            for (int i = 0; i < quarantineAmount; i++)
            {
                Ball ball = new Ball(contentManagerName ,Ball.BallType.Quarantine);
                mBallsInPlay.Add(ball);
            }
            for (int i = 0; i < splitAmount; i++)
            {
                Ball ball = new Ball(contentManagerName ,Ball.BallType.Split);
                mBallsInPlay.Add(ball);
            }
            for (int i = 0; i < regularAmount; i++)
            {
                Ball ball = new Ball(contentManagerName, Ball.BallType.Regular);
                mBallsInPlay.Add(ball);
            }
            // Each ball is one life, so lives equal the ball count.
            livesLeft = mBallsInPlay.Count();
            qGermsInPlay = quarantineAmount;

            // Presence is updated only when the profile at StaticVariables.pIndex exists and is
            // signed in to Live.
            if (Gamer.SignedInGamers[StaticVariables.pIndex] != null)
            {
                if (Gamer.SignedInGamers[StaticVariables.pIndex].IsSignedInToLive)
                    Gamer.SignedInGamers[StaticVariables.pIndex].Presence.PresenceMode = STANDARD_PRESENCE;
            }
        }

        /// <summary>
        /// Biohazard difficulty creates levelNumber + 2 balls with 150 seconds on the clock. (n -
        /// 3) / 3 of them are Quarantine, and every other ball is created as Split despite the
        /// variable name. At level 4 that is 6 balls: 1 Quarantine and 5 Split.
        /// </summary>
        private void InitializeBiohazardDifficulty()
        {
            int amountOfBalls = StaticVariables.levelNumber + 2;
            timeLeft = 150;
            int normalBalls = amountOfBalls;
            int quarantineBalls = (amountOfBalls - 3) / 3;

            normalBalls -= quarantineBalls;

            for (int i = 0; i < quarantineBalls; i++)
            {
                Ball ball = new Ball(contentManagerName, Ball.BallType.Quarantine);
                mBallsInPlay.Add(ball);
            }
            for (int i = 0; i < normalBalls; i++)
            {
                Ball ball = new Ball(contentManagerName, Ball.BallType.Split);
                mBallsInPlay.Add(ball);
            }
            livesLeft = mBallsInPlay.Count();
            qGermsInPlay = quarantineBalls;

            if (Gamer.SignedInGamers[StaticVariables.pIndex] != null)
            {
                if (Gamer.SignedInGamers[StaticVariables.pIndex].IsSignedInToLive)
                    Gamer.SignedInGamers[StaticVariables.pIndex].Presence.PresenceMode = BIOHAZARD_PRESENCE;
            }
        }

        /// <summary>
        /// Outbreak difficulty creates levelNumber + 1 balls, all of them Quarantine, with 120
        /// seconds on the clock, so qGermsInPlay starts equal to the ball count.
        /// </summary>
        private void InitializeOutbreakDifficulty()
        {
            int amountOfBalls = StaticVariables.levelNumber + 1;
            timeLeft = 120;
            for (int i = 0; i < amountOfBalls; i++)
            {
                Ball ball = new Ball(contentManagerName, Ball.BallType.Quarantine);
                mBallsInPlay.Add(ball);
            }
            livesLeft = mBallsInPlay.Count();
            qGermsInPlay = amountOfBalls;

            if (Gamer.SignedInGamers[StaticVariables.pIndex] != null)
            {
                if (Gamer.SignedInGamers[StaticVariables.pIndex].IsSignedInToLive)
                    Gamer.SignedInGamers[StaticVariables.pIndex].Presence.PresenceMode = OUTBREAK_PRESENCE;
            }
        }

        /// <summary>
        /// Counts the round timer down when called. If time remains and the current time has
        /// reached timerHelper, the next deadline moves one second ahead and one second is taken
        /// off. At most one second is removed per call, so a long gap between calls does not catch
        /// up, and once the timer reaches 0 it stays there.
        /// </summary>
        public int GetTimeLeft()
        {    
            if (timeLeft != 0)
            {
                if (timerHelper <= TimeManager.CurrentTime)
                {
                    UpdateTimer();
                    timeLeft--;
                }
            }

            // Update the timer for every second that has passed.

            return timeLeft;
        }

        /// <summary>
        /// Sets the next tick one second from the current time.
        /// </summary>
        private void UpdateTimer()
        {
            timerHelper = TimeManager.CurrentTime + 1;
        }
    }
}
