/*
 * Names the pause, lose and win states, stored as an unsigned 16-bit value.
 */
using FlatRedBall;
using FlatRedBall.Graphics.Model;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using FlatRedBall.Audio;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Graphics;

namespace Quarantine.Screens
{
    public enum StatusType : ushort
    {
        Pause,
        Lose,
        Win,
    }
}
