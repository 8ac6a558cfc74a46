// Stand-in for FlatRedBall's texts, bitmap fonts and layers. Nothing is drawn: a line on standard
// output tells when a managed text is added, changes its words, turns visible or invisible, or is
// removed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall.Graphics
{
    public enum ColorOperation { Texture, Add }

    public enum HorizontalAlignment { Left, Center }

    public class Layer
    {
    }

    public class BitmapFont
    {
        /// <summary>
        /// Only lineHeight is read from the font file here, unlike FlatRedBall's BitmapFont, which
        /// parses the character layout of the file.
        /// </summary>
        public BitmapFont(string textureFile, string fontFile, string contentManagerName)
        {
            Texture = FlatRedBallServices.Load<Texture2D>(textureFile, contentManagerName);
            string description = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, fontFile));
            LineHeightInPixels = int.Parse(Regex.Match(description, @"lineHeight=(\d+)").Groups[1].Value);
        }

        internal Texture2D Texture { get; private set; }
        internal int LineHeightInPixels { get; private set; }
    }

    public class Text : PositionedObject
    {
        private string displayText;
        private float alpha = 1;
        internal bool IsManaged;

        public BitmapFont Font { get; set; }
        public float Scale { get; set; } = 1;
        public float Spacing { get; set; } = 1;
        public float NewLineDistance { get; set; } = 1.4f;
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public ColorOperation ColorOperation { get; set; }
        public float Red { get; set; } = 1;
        public float Green { get; set; } = 1;
        public float Blue { get; set; } = 1;

        public string DisplayText
        {
            get { return displayText; }
            set
            {
                if (value == displayText)
                    return;
                displayText = value;
                Report("changed");
            }
        }

        public float Alpha
        {
            get { return alpha; }
            set
            {
                bool wasVisible = alpha != 0;
                alpha = value;
                if (wasVisible != (alpha != 0))
                    Report(alpha != 0 ? "shown" : "hidden");
            }
        }

        public void SetColor(float red, float green, float blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        /// <summary>Sizes the letters so that the font's pixels match the screen's at this depth.</summary>
        public void SetPixelPerfectScale(Camera camera)
        {
            if (Font == null)
                return;
            Scale = Font.LineHeightInPixels / 2f / camera.PixelsPerUnitAt(Z);
            Spacing = Scale;
            NewLineDistance = Scale * 1.5f;
        }

        internal void Report(string what)
        {
            if (IsManaged)
                Console.WriteLine("text " + what + ": " + (displayText ?? "").Replace("\n", "\\n"));
        }
    }

    public static class TextManager
    {
        internal static readonly List<Text> Texts = new List<Text>();

        public static Text AddText(string displayText)
        {
            var text = new Text();
            text.DisplayText = displayText;
            text.IsManaged = true;
            Texts.Add(text);
            text.Report("added");
            return text;
        }

        public static Text AddText(string displayText, BitmapFont font)
        {
            Text text = AddText(displayText);
            text.Font = font;
            return text;
        }

        /// <summary>
        /// This stub ignores the layer and adds the text as the one-argument overload does, unlike
        /// FlatRedBall, which puts the text on that layer.
        /// </summary>
        public static Text AddText(string displayText, Layer layer)
        {
            return AddText(displayText);
        }

        public static void RemoveText(Text text)
        {
            if (text != null && Texts.Remove(text))
            {
                text.Report("removed");
                text.IsManaged = false;
                text.RemoveSelfFromListsBelongingTo();
            }
        }
    }
}

namespace FlatRedBall.Graphics.Animation
{
    public class AnimationChain
    {
    }

    public class AnimationChainList
    {
    }
}

namespace FlatRedBall.Graphics.Particle
{
    public class Emitter
    {
    }

    public class EmitterList
    {
    }
}
