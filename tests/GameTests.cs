/*
 * Plays the game screen through the harness. Each test starts a level, sets germs and the cursor
 * by hand, steps frames or seconds and pushes pad buttons. It then checks the board's tiles,
 * walls, lives, score, popups and pause flag. The helpers read the board's members by their names
 * as strings (the tile array, the germ list, the cursor, the building lists), so renaming those
 * members breaks these tests. TileX and TileY turn a tile index into the screen position that the
 * tests aim the cursor and germs at.
 */
using System.Collections.Generic;
using System.Linq;
using FlatRedBall.Math;
using Microsoft.Xna.Framework;
using Quarantine.Entities;
using Quarantine.Screens;
using Quarantine.Screens.Menus;
using Xunit;
using static Quarantine.Tests.Harness;
using Button = FlatRedBall.Input.Xbox360GamePad.Button;

namespace Quarantine.Tests
{
    public class GameTests
    {
        // Starts a game as the difficulty popup does, at the given difficulty and level.
        private static GameBoard Play(int difficulty, int level)
        {
            StartAt("Quarantine.Screens.GameScreen", difficulty, level);
            return Board;
        }

        /// <summary>
        /// Read again on each use, so after a level change it gives the new screen's board; the win
        /// and lose tests compare it with the old one.
        /// </summary>
        private static GameBoard Board => Get<GameBoard>(Current, "gameBoard");
        private static Tile TileAt(GameBoard board, int i, int j) => Get<Tile[,]>(board, "_board")[i, j];
        private static List<Ball> Balls(GameBoard board) => Get<PositionedObjectList<Ball>>(board, "mBallsInPlay").ToList();
        /// <summary>
        /// Tile (0, 0) sits at (-547, -298) and tiles are 32 apart, so tile (10, 9) is at (-227,
        /// -10).
        /// </summary>
        private static float TileX(int i) => 32 * i - 547;
        private static float TileY(int j) => 32 * j - 298;

        private static void Put(Ball ball, float x, float y, float xVelocity = 0, float yVelocity = 0)
        {
            ball.Position = new Vector3(x, y, 0);
            ball.Velocity = new Vector3(xVelocity, yVelocity, 0);
        }

        // Leaves each germ standing still in a column of its own, from x rightwards.
        private static void Park(IEnumerable<Ball> balls, float x)
        {
            // Each next germ goes 40 units to the right of the last; from x = 300 three germs sit
            // at 300, 340 and 380.
            foreach (Ball ball in balls)
            {
                Put(ball, x, 100);
                x += 40;
            }
        }

        private static void Fill(GameBoard board, int columns)
        {
            // Marks every tile of the first columns as built, without growing a wall, so the
            // percentage filled jumps at once; 26 columns of 18 rows are 468 tiles.
            for (int i = 0; i < columns; i++)
                for (int j = 0; j < GameBoard.BOARD_HEIGHT; j++)
                    TileAt(board, i, j).WallBuilt = true;
        }

        // Points the cursor at tile (i, j) and pushes A.
        private static void Build(GameBoard board, int i, int j, bool vertical)
        {
            var cursor = Get<CustomCursor>(board, "cCursor");
            cursor.IsVertical = vertical;
            cursor.Position = new Vector3(TileX(i), TileY(j), 0);
            Press(Button.A);
        }

        private static void BuildAndWait(GameBoard board, int i, int j, bool vertical)
        {
            Build(board, i, j, vertical);
            // Waits at most 180 frames for the wall to finish, so a wall that never finishes fails
            // the assert instead of hanging the test.
            for (int n = 0; n < 180 && !board.DoneBuilding; n++)
                Frames(1);
            Assert.True(board.DoneBuilding);
        }

        /// <summary>
        /// SingleOrDefault gives null when no popup is open and throws if more than one is, so a
        /// stray second popup fails the test here.
        /// </summary>
        private static Screen Popup => Popups(Current).SingleOrDefault();

        [Fact]
        public void GermsBounceTheCursorMovesAndTurnsAndAWallFillsWhatItClosesOff()
        {
            Run(() =>
            {
                GameBoard board = Play(1, 1);
                List<Ball> balls = Balls(board);
                // Level 1 at difficulty 1 starts with three germs.
                Assert.Equal(3, balls.Count);
                // Germ 0 heads down near the bottom edge while germs 1 and 2 head toward each
                // other on x = 200, so after half a second 0 has bounced off the edge and 1 and 2
                // off each other.
                Put(balls[0], 400, -280, 0, -200);
                Put(balls[1], 200, 100, 0, -200);
                Put(balls[2], 200, -100, 0, 200);
                Seconds(0.5);
                Assert.True(balls[0].YVelocity > 0 && balls[0].Y > -294, "bounced off the bottom edge");
                Assert.True(balls[1].YVelocity > 0 && balls[2].YVelocity < 0, "bounced off each other");
                Assert.True(balls[1].Y > balls[2].Y);

                var cursor = Get<CustomCursor>(board, "cCursor");
                // Holding the stick right for half a second moves the cursor, then the stick is
                // let go so the cursor stops.
                Pad.SetTestState(new Vector2(1, 0));
                Seconds(0.5);
                Pad.SetTestState(Vector2.Zero);
                Assert.InRange(cursor.X, 190, 210);
                Assert.True(cursor.IsVertical);
                // X flips the cursor between vertical and horizontal; it starts vertical.
                Press(Button.X);
                Assert.False(cursor.IsVertical);
                Press(Button.X);
                Assert.True(cursor.IsVertical);

                Assert.Equal(0, board.GetPercentFilled());
                // A vertical wall at tile (3, 9), which is (-451, -10), grows both ways from row 9
                // while all three germs are far to the right at x 200 and 400.
                cursor.Position = new Vector3(TileX(3), TileY(9), 0);
                Press(Button.A);
                var up = Get<PositionedObjectList<BuildingBlock>>(board, "buildDirectionOne");
                var down = Get<PositionedObjectList<BuildingBlock>>(board, "buildDirectionTwo");
                int most = 0;
                for (int n = 0; n < 180 && !board.DoneBuilding; n++)
                {
                    int before = up.Count + down.Count;
                    Frames(1);
                    // Each frame the two halves together gain at most one block each (+2), and
                    // when the wall completes they may empty at once (down to -18).
                    Assert.InRange(up.Count + down.Count - before, -18, 2);
                    most = System.Math.Max(most, up.Count + down.Count);
                }
                // 18 blocks at most: the whole column, rows 0 to 17.
                Assert.Equal(18, most);
                for (int j = 0; j < GameBoard.BOARD_HEIGHT; j++)
                {
                    Assert.True(TileAt(board, 3, j).WallBuilt);
                    Assert.True(TileAt(board, 0, j).WallBuilt);
                    // Columns 0 to 2 hold no germ, so they are filled along with the wall; column
                    // 4 is on the germs' side and stays open.
                    Assert.False(TileAt(board, 4, j).WallBuilt);
                }
                // Four columns of 18 tiles are 72 of 630; integer division gives 7200 / 630 = 11
                // percent.
                Assert.Equal(72 * 100 / 630, board.GetPercentFilled());
            });
        }

        [Fact]
        public void AGermOnAGrowingWallBreaksThatHalfCostsALifeAndRumblesAndASplitGermSplits()
        {
            Run(() =>
            {
                GameBoard board = Play(1, 4);
                List<Ball> balls = Balls(board);
                // Level 4 has one split germ; the others are parked far right so that only it
                // meets the wall.
                Ball split = balls.Single(b => b.ballType == Ball.BallType.Split);
                Park(balls.Where(b => b != split), 300);
                // It starts 100 units right of tile (10, 9) at y = -2, moving left at 150 a
                // second, so it reaches the column the wall grows in after about two thirds of a
                // second.
                Put(split, TileX(10) + 100, TileY(9) + 8, -150, 0);
                Build(board, 10, 9, true);
                var input = Get<InputObject>(board, "gamePad");
                // Waits up to 60 frames for a life to go; this level starts with six.
                for (int n = 0; n < 60 && board.GetLivesLeft() == 6; n++)
                    Frames(1);
                Assert.Equal(5, board.GetLivesLeft());
                Assert.True(input.IsVibrating);
                // The split germ has become more germs, seven in all.
                Assert.Equal(7, Balls(board).Count);
                // The broken half, the one growing toward row 17, is emptied while the other half
                // goes on growing.
                Assert.Equal(0, Get<PositionedObjectList<BuildingBlock>>(board, "buildDirectionOne").Count);
                Assert.False(board.DoneBuilding);
                // The rumble stops within 0.4 seconds of the hit.
                Seconds(0.4);
                Assert.False(input.IsVibrating);
                Seconds(1);
                Assert.True(board.DoneBuilding);
                // Only rows 0 to 8 of column 10 get built; the broken half's rows 9 to 17 stay
                // open.
                Assert.True(TileAt(board, 10, 0).WallBuilt && TileAt(board, 10, 8).WallBuilt);
                Assert.False(TileAt(board, 10, 9).WallBuilt || TileAt(board, 10, 17).WallBuilt);
                // Finishing the other half costs no further life.
                Assert.Equal(5, board.GetLivesLeft());
            });
        }

        [Fact]
        public void AQuarantineGermFencedOffAloneIsQuarantined()
        {
            Run(() =>
            {
                GameBoard board = Play(1, 8);
                // Level 8 opens the germ card (see the germ card test below), which A closes
                // before the germs move.
                Press(Button.A);
                List<Ball> balls = Balls(board);
                Assert.Equal(10, balls.Count);
                Ball germ = balls.Single(b => b.ballType == Ball.BallType.Quarantine);
                Ball other = balls.First(b => b.ballType == Ball.BallType.Regular);
                Park(balls.Where(b => b != germ && b != other), 100);
                // The quarantine germ goes in column 1 (x -515) and a regular germ in column 7 (x
                // -323), both with no sideways speed; the other eight are parked from x 100 on.
                Put(germ, TileX(1), 0, 0, 175);
                Put(other, TileX(7), 0, 0, 200);
                Assert.Equal(1, board.qGermsInPlay);
                // A wall at column 12 (x -163) keeps both germs on the same side, so the
                // quarantine germ is not alone yet.
                BuildAndWait(board, 12, 9, true);
                Assert.False(germ.Quarantine);
                Assert.Equal(1, board.qGermsInPlay);
                // A wall at column 4 (x -419) then parts column 1 from column 7, leaving the
                // quarantine germ alone and bringing qGermsInPlay to 0.
                BuildAndWait(board, 4, 9, true);
                Assert.True(germ.Quarantine);
                Assert.Equal(0, board.qGermsInPlay);
                Assert.False(other.Quarantine);
            });
        }

        [Fact]
        public void StartPausesAndTheChoicesOfThePauseScreen()
        {
            Run(() =>
            {
                GameBoard board = Play(1, 1);
                Ball germ = Balls(board)[0];
                // A germ moving at 100 a second shows whether the game is frozen.
                Put(germ, 0, 0, 0, 100);
                Press(Button.Start);
                Assert.True(StaticVariables.isPaused);
                var pause = Assert.IsType<StatusScreen>(Popup);
                Assert.Equal(StatusType.Pause, pause.StatusType);
                Vector3 at = germ.Position;
                Seconds(0.5);
                // While paused, half a second leaves the germ exactly where it was.
                Assert.Equal(at, germ.Position);

                Press(Button.Start);
                Assert.False(StaticVariables.isPaused);
                Assert.Null(Popup);
                Frames(5);
                Assert.NotEqual(at, germ.Position);

                Press(Button.Start);
                pause = Assert.IsType<StatusScreen>(Popup);
                // A on the pause screen resumes just as Start does.
                Press(Button.A);
                Assert.False(StaticVariables.isPaused);
                Assert.Null(Popup);

                Press(Button.Start);
                pause = Assert.IsType<StatusScreen>(Popup);
                // X opens the instructions over the pause screen; Start there does not resume, and
                // B closes only the instructions, leaving the pause screen open.
                Press(Button.X);
                Assert.IsType<Instructions>(Popups(pause).Single());
                Press(Button.Start);
                Assert.True(StaticVariables.isPaused);
                Press(Button.B);
                Assert.Empty(Popups(pause));
                Assert.Same(pause, Popup);

                Output();
                // Back opens a message box; Start leaves the game paused, and B closes the box and
                // removes its sprite.
                Press(Button.Back);
                var box = Get<MessageBoxPopUp>(pause, "msgBox");
                Press(Button.Start);
                Assert.True(StaticVariables.isPaused);
                Press(Button.B);
                Assert.Contains("sprite removed: Content/message-box", Output());
                Press(Button.Back);
                // A second Back makes a new box rather than reusing the closed one, and A in it
                // quits to the main menu within two frames.
                Assert.NotSame(box, Get<MessageBoxPopUp>(pause, "msgBox"));
                Press(Button.A);
                Frames(2);
                Assert.Equal(MainMenu, Current.GetType().FullName);
                Assert.False(StaticVariables.isPaused);
            });
        }

        [Fact]
        public void ReachingTheTargetWinsWithABonusAndLeadsToTheNextLevelOrAfterLevel25ToTheMenu()
        {
            Run(() =>
            {
                GameBoard board = null;
                // At difficulty 2 the expected bonus below carries a factor of 2.
                Paid(() => board = Play(2, 1));
                List<Ball> balls = Balls(board);
                for (int k = 0; k < balls.Count; k++)
                    Put(balls[k], 400 + 50 * k, 0, 0, 150);
                // 26 columns of 18 tiles are 468 of 630 tiles, 74 percent, which does not yet win.
                Fill(board, 26);
                StaticVariables.pScore = 100;
                Frames(2);
                Assert.Equal(74, board.GetPercentFilled());
                Assert.Null(Popup);
                Output();
                // One more column makes 486 of 630, 77 percent, which wins.
                BuildAndWait(board, 26, 9, true);
                Assert.Equal(77, board.GetPercentFilled());
                var win = Assert.IsType<StatusScreen>(Popup);
                Assert.Equal(StatusType.Win, win.StatusType);
                Assert.True(StaticVariables.isPaused);
                int time = Get<int>(board, "timeLeft");
                Assert.InRange(time, 140, 149);
                // The expected score adds (3 lives + seconds left) x 10 x 2 to the 100 set above;
                // with 145 seconds left that is 100 + 148 x 20 = 3060.
                Assert.Equal(100 + (3 + time) * 10 * 2, StaticVariables.pScore);
                string shown = Output();
                Assert.Contains("win-screen", shown);
                Assert.Contains("Lives Left = 3 x 20", shown);

                // Start on the win screen goes to level 2 on a new board with four germs,
                // unpaused.
                Press(Button.Start);
                Assert.Equal(2, StaticVariables.levelNumber);
                Assert.NotSame(board, Board);
                Assert.Equal(4, Balls(Board).Count);
                Assert.Null(Popup);
                Assert.False(StaticVariables.isPaused);

                // Level 25 is the last: winning there shows the game-won screen, and Start then
                // goes to the main menu.
                board = Play(1, 25);
                Press(Button.A);
                board.qGermsInPlay = 0; // as if its four quarantine germs had been fenced off
                // 28 columns are 504 of 630 tiles, 80 percent.
                Fill(board, 28);
                Frames(1);
                Assert.Equal(StatusType.Win, Assert.IsType<StatusScreen>(Popup).StatusType);
                Assert.Contains("game-won", Output());
                Press(Button.Start);
                Frames(2);
                Assert.Equal(MainMenu, Current.GetType().FullName);
            });
        }

        [Fact]
        public void LosingAllLivesOrTheTimeShowsTheScoreAndStartRestartsOrBackQuits()
        {
            Run(() =>
            {
                GameBoard board = Play(1, 3);
                StaticVariables.pScore = 250;
                // With no lives left the level ends at the next frame, and the lose screen shows
                // the score set above.
                Set(board, "livesLeft", 0);
                Frames(1);
                Assert.Equal(StatusType.Lose, Assert.IsType<StatusScreen>(Popup).StatusType);
                Assert.True(StaticVariables.isPaused);
                Assert.Contains("Total Score = 250", Output());

                // Start after losing restarts from level 1 with the score at 0, three germs and
                // three lives.
                Press(Button.Start);
                Assert.Equal(1, StaticVariables.levelNumber);
                Assert.Equal(0, StaticVariables.pScore);
                Assert.NotSame(board, Board);
                board = Board;
                Assert.Equal(3, Balls(board).Count);
                Assert.Equal(3, board.GetLivesLeft());
                Assert.Null(Popup);

                // With one second left, 1.1 seconds runs the clock out and loses again; Back then
                // goes to the main menu.
                Set(board, "timeLeft", 1);
                Seconds(1.1);
                Assert.Equal(StatusType.Lose, Assert.IsType<StatusScreen>(Popup).StatusType);
                Press(Button.Back);
                Frames(2);
                Assert.Equal(MainMenu, Current.GetType().FullName);
            });
        }

        [Fact]
        public void TheGermCardOpensTheFirstLevelWithQuarantineGermsAndAGoesOn()
        {
            Run(() =>
            {
                GameBoard board = Play(1, 7);
                Assert.Null(Popup);
                // Filling 28 columns wins level 7 at once; Start then moves on to level 8.
                Fill(board, 28);
                Frames(1);
                Press(Button.Start);
                Assert.Equal(8, StaticVariables.levelNumber);
                // The germ card keeps the game paused, so the germ stays put until A closes the
                // card and removes its text.
                Assert.IsType<GermInfo>(Popup);
                Assert.True(StaticVariables.isPaused);
                Ball germ = Balls(Board)[0];
                Vector3 at = germ.Position;
                Seconds(0.5);
                Assert.Equal(at, germ.Position);
                Output();
                Press(Button.A);
                Assert.Null(Popup);
                Assert.Contains("text removed: This germ needs to be seperated", Output());
                Assert.False(StaticVariables.isPaused);
                Frames(2);
                Assert.NotEqual(at, germ.Position);
            });
        }

        [Fact]
        public void TheQuadTreeFilesABlockInTheLeafOfItsCentreAndOutsidePointsInTheNearestLeaf()
        {
            Run(() =>
            {
                var tree = new QuadTree(Vector2.Zero, new Vector2(400, 200), 0, 3);
                var inner = new BuildingBlock("Test") { Position = new Vector3(130, 60, 0) };
                var corner = new BuildingBlock("Test") { Position = new Vector3(390, -190, 0) };
                tree.placeObject(inner);
                tree.placeObject(corner);
                // The asserts fix the leaf holding (130, 60) as x 100 to 200 and y 50 to 100:
                // (199, 99) shares it, while (99, 60) and (130, 49) fall just outside.
                Assert.Equal(new[] { inner }, tree.getObjectsInQuad(new Vector2(199, 99)));
                Assert.Empty(tree.getObjectsInQuad(new Vector2(99, 60)));
                Assert.Empty(tree.getObjectsInQuad(new Vector2(130, 49)));
                // A point far outside the tree gives the nearest leaf, the corner one holding
                // (390, -190), and so does (301, -151) inside that leaf.
                Assert.Equal(new[] { corner }, tree.getObjectsInQuad(new Vector2(5000, -5000)));
                Assert.Equal(new[] { corner }, tree.getObjectsInQuad(new Vector2(301, -151)));
                tree.clearObjects();
                Assert.Empty(tree.getObjectsInQuad(new Vector2(130, 60)));
                inner.Destroy();
                corner.Destroy();
            });
        }

        [Fact]
        public void AWallStopsAtAWallNoneStartsOnOneAndGermsBounceOffFinishedWalls()
        {
            Run(() =>
            {
                GameBoard board = Play(1, 1);
                List<Ball> balls = Balls(board);
                // The one germ left in play sits at tile (3, 14), which is (-451, 150); the rest
                // are parked from column 25 (x 253) on, past the wall at column 10.
                Put(balls[0], TileX(3), TileY(14));
                Park(balls.Skip(1), TileX(25));
                BuildAndWait(board, 10, 9, true);
                // A horizontal wall from (5, 9) grows both ways along row 9 and stops at the left
                // edge and at the column-10 wall, so tile 11 stays open.
                BuildAndWait(board, 5, 9, false);
                for (int i = 0; i <= 10; i++)
                    Assert.True(TileAt(board, i, 9).WallBuilt);
                Assert.False(TileAt(board, 11, 9).WallBuilt);
                // Columns 0 to 9 below row 9 hold no germ, so that corner is filled; tile (5, 12)
                // is on the germ's side.
                Assert.True(TileAt(board, 3, 2).WallBuilt, "the germ-free corner is filled");
                Assert.False(TileAt(board, 5, 12).WallBuilt);
                int filled = board.GetPercentFilled();
                // A wall started on a built tile, (3, 2) in the filled corner or (10, 3) on the
                // column-10 wall, is finished at once and fills nothing.
                Build(board, 3, 2, true);
                Assert.True(board.DoneBuilding);
                Build(board, 10, 3, false);
                Assert.True(board.DoneBuilding);
                Assert.Equal(filled, board.GetPercentFilled());

                // Sent off at a slant, the germ must stay in its pocket for 600 frames: x from
                // -550 to TileX(10) - 31 = -258, y from TileY(9) + 31 = 21 up to 250.
                Put(balls[0], TileX(3), TileY(14), 170, -120);
                for (int n = 0; n < 600; n++)
                {
                    Frames(1);
                    Assert.InRange(balls[0].X, -550f, TileX(10) - 31);
                    Assert.InRange(balls[0].Y, TileY(9) + 31, 250f);
                }
            });
        }
    }
}
