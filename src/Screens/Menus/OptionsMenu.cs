/*
 * A menu screen created under the name "OptionsMenu" through the MenuScreen constructor, holding
 * one Sound entry field and no behaviour of its own.
 */
using Microsoft.Xna.Framework.Graphics;
using FlatRedBall;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.Input;
using FlatRedBall.Screens;

namespace Quarantine.Screens.Menus
{
    public class OptionsMenu : MenuScreen
    {

        MenuEntry Sound;

        public OptionsMenu()
            : base("OptionsMenu")
        {
        }
    }
}
