// Stand-in for the FlatRedBall engine's services, its time, its sprite manager, sprites and camera.
// It keeps the managers' lists and, each frame, advances the time, reads the pads, runs the
// instructions that are due, moves managed objects and puts attached ones in place. It draws
// nothing: a line on standard output tells when a sprite is added or removed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using FlatRedBall.Math.Geometry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall
{
    public static class FlatRedBallServices
    {
        private static readonly Dictionary<string, Dictionary<string, object>> contentManagers =
            new Dictionary<string, Dictionary<string, object>>();

        public static string GlobalContentManager
        {
            get { return "Global"; }
        }

        public static Game Game { get; private set; }
        public static Random Random { get; } = new Random();

        public static int ClientWidth
        {
            get { return Game.GraphicsDevice.Viewport.Width; }
        }

        public static int ClientHeight
        {
            get { return Game.GraphicsDevice.Viewport.Height; }
        }

        public static bool IsWindowsCursorVisible
        {
            get { return Game.IsMouseVisible; }
            set { Game.IsMouseVisible = value; }
        }

        public static void InitializeFlatRedBall(Game game, GraphicsDeviceManager graphics)
        {
            Game = game;
            // The graphics manager is ignored here; FlatRedBall sets up its rendering with it.
            SpriteManager.Camera = new Camera();
        }

        /// <summary>
        /// Loads Content/name.png as a Texture2D or Content/name.wav as a SoundEffect from beside the
        /// program, once per content manager.
        /// </summary>
        public static T Load<T>(string assetName, string contentManagerName)
        {
            string name = assetName.Replace('\\', '/');
            string managerName = contentManagerName ?? GlobalContentManager;
            if (!contentManagers.TryGetValue(managerName, out var assets))
                contentManagers[managerName] = assets = new Dictionary<string, object>();
            if (!assets.TryGetValue(name, out object asset))
            {
                string path = Path.Combine(AppContext.BaseDirectory, name);
                if (typeof(T) == typeof(SoundEffect))
                    asset = SoundEffect.FromFile(path + ".wav");
                else
                {
                    var texture = Texture2D.FromFile(Game.GraphicsDevice, path + ".png");
                    texture.Name = name;
                    asset = texture;
                }
                assets[name] = asset;
            }
            return (T)asset;
        }

        /// <summary>The engine's frame: called by the game before its screens run.</summary>
        public static void Update(GameTime gameTime)
        {
            TimeManager.Update(gameTime);
            InputManager.Update();

            List<PositionedObject> managed = SpriteManager.PositionedObjects
                .Concat(SpriteManager.Sprites).Concat(TextManager.Texts).Concat(ShapeManager.Shapes)
                .Append(SpriteManager.Camera).ToList();
            if (!InstructionManager.IsEnginePaused)
            {
                foreach (PositionedObject positionedObject in managed)
                    positionedObject.Instructions.ExecuteDue(TimeManager.CurrentTime);
                float seconds = TimeManager.SecondDifference;
                foreach (PositionedObject positionedObject in managed)
                    positionedObject.TimedActivity(seconds, seconds * seconds / 2.0, seconds);
            }
            foreach (PositionedObject positionedObject in managed)
                positionedObject.UpdateDependencies();
        }
    }

    public static class TimeManager
    {
        public static double CurrentTime { get; private set; }

        internal static float SecondDifference { get; private set; }

        internal static void Update(GameTime gameTime)
        {
            SecondDifference = (float)gameTime.ElapsedGameTime.TotalSeconds;
            CurrentTime += SecondDifference;
        }
    }

    public class Sprite : PositionedObject
    {
        private Texture2D texture;
        private float pixelSize;

        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Alpha { get; set; } = 1;
        public float AlphaRate { get; set; }
        public float Red { get; set; }
        public float Green { get; set; }
        public float Blue { get; set; }
        public ColorOperation ColorOperation { get; set; }

        public Texture2D Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                PixelSize = pixelSize;
            }
        }

        /// <summary>Above zero, the scales follow the texture's size in pixels times this.</summary>
        public float PixelSize
        {
            get { return pixelSize; }
            set
            {
                pixelSize = value;
                if (pixelSize > 0 && texture != null)
                {
                    ScaleX = texture.Width * pixelSize;
                    ScaleY = texture.Height * pixelSize;
                }
            }
        }

        public override void TimedActivity(float secondDifference, double secondDifferenceSquaredDividedByTwo, float secondsPassedLastFrame)
        {
            base.TimedActivity(secondDifference, secondDifferenceSquaredDividedByTwo, secondsPassedLastFrame);
            Alpha = MathHelper.Clamp(Alpha + AlphaRate * secondDifference, 0, 1);
        }
    }

    public class Camera : PositionedObject
    {
        internal Camera()
        {
            Z = 40;
            FieldOfView = MathHelper.PiOver4;
            OrthogonalWidth = FlatRedBallServices.ClientWidth;
            OrthogonalHeight = FlatRedBallServices.ClientHeight;
        }

        public float FieldOfView { get; set; }
        public bool Orthogonal { get; set; }
        public float OrthogonalWidth { get; set; }
        public float OrthogonalHeight { get; set; }

        private float VisibleHeightAt(float z)
        {
            return Orthogonal ? OrthogonalHeight : 2 * (float)System.Math.Tan(FieldOfView / 2) * System.Math.Abs(Z - z);
        }

        private float VisibleWidthAt(float z)
        {
            return Orthogonal ? OrthogonalWidth : VisibleHeightAt(z) * FlatRedBallServices.ClientWidth / FlatRedBallServices.ClientHeight;
        }

        public float PixelsPerUnitAt(float z)
        {
            return FlatRedBallServices.ClientHeight / VisibleHeightAt(z);
        }

        public float AbsoluteLeftXEdgeAt(float z)
        {
            return X - VisibleWidthAt(z) / 2;
        }

        public float AbsoluteTopYEdgeAt(float z)
        {
            return Y + VisibleHeightAt(z) / 2;
        }
    }

    public static class SpriteManager
    {
        internal static readonly List<Sprite> Sprites = new List<Sprite>();
        internal static readonly List<PositionedObject> PositionedObjects = new List<PositionedObject>();
        private static readonly List<Layer> layers = new List<Layer>();

        public static Camera Camera { get; internal set; }

        public static Sprite AddSprite(string textureName, string contentManagerName)
        {
            return AddSprite(FlatRedBallServices.Load<Texture2D>(textureName, contentManagerName));
        }

        public static Sprite AddSprite(string textureName, string contentManagerName, Layer layer)
        {
            // The layer argument is ignored, so the sprite is added unlayered; FlatRedBall puts it
            // on that layer and draws it there.
            return AddSprite(textureName, contentManagerName);
        }

        public static Sprite AddSprite(Texture2D texture)
        {
            var sprite = new Sprite();
            sprite.Texture = texture;
            Sprites.Add(sprite);
            Console.WriteLine("sprite added: " + texture.Name);
            return sprite;
        }

        public static void RemoveSprite(Sprite sprite)
        {
            if (sprite != null && Sprites.Remove(sprite))
            {
                sprite.RemoveSelfFromListsBelongingTo();
                Console.WriteLine("sprite removed: " + sprite.Texture?.Name);
            }
        }

        public static void AddPositionedObject(PositionedObject positionedObject)
        {
            PositionedObjects.Add(positionedObject);
        }

        public static void RemovePositionedObject(PositionedObject positionedObject)
        {
            if (positionedObject != null && PositionedObjects.Remove(positionedObject))
                positionedObject.RemoveSelfFromListsBelongingTo();
        }

        public static Layer AddLayer()
        {
            var layer = new Layer();
            layers.Add(layer);
            return layer;
        }

        public static void RemoveLayer(Layer layer)
        {
            layers.Remove(layer);
        }
    }
}
