namespace Quarantine
{
    public static class StaticVariables
    {
        //This is the player index of the controller.
        public static int playerIndex;
        public static Microsoft.Xna.Framework.PlayerIndex pIndex;
        public static bool controlConnected;

        public static bool isPaused = false;
        public static bool pausedForGuide = false;
        public static int levelNumber = 0;
        public static bool moveToNextLevel = false;
        public static bool restartGame = false;
        public static bool returnToMainMenu = false;
        public static bool startGame = false;
        public static bool haveControl = true;

        //Override control of the screen.
        public static bool pauseScreenControl = true;
        public static bool winScreen = false;
        public static bool loseScreen = false;

        public static int Difficulty = 0;
        public static int pScore = 0;

        public static void ResetVariables()
        {
            moveToNextLevel = false;
            restartGame = false;
            returnToMainMenu = false;
            startGame = false;
            //I use haveControl to see if a person is able to move his character.
            haveControl = true;

            pScore = 0;
            levelNumber = 0;
            isPaused = false;
            pausedForGuide = false;
            Difficulty = 0;
        }

       
        public static bool playSound = true;
    }
}
