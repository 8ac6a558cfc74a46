/*
 * Abstract base that gives derived types a public world Position vector.
 */
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Model;
using FlatRedBall;
using Microsoft.Xna.Framework;

namespace Quarantine.Entities.Core
{
    public abstract class IRenderable
    {
        public Vector3 Position;
    }
}
