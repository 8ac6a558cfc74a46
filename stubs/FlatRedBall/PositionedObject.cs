// Stand-in for the FlatRedBall engine: the positioned object that sprites, texts, shapes, the camera
// and the game's entities build on, and the list that knows its members (FlatRedBall.Math).
using System.Collections;
using System.Collections.Generic;
using FlatRedBall.Instructions;
using Microsoft.Xna.Framework;

namespace FlatRedBall
{
    public class PositionedObject
    {
        public Vector3 Position;
        public Vector3 Velocity;
        public Vector3 Acceleration;
        public Vector3 RelativePosition;
        public Vector3 RelativeVelocity;
        public Vector3 RelativeAcceleration;

        private Vector3 rotation;
        private Vector3 rotationVelocity;
        private Vector3 relativeRotation;
        private Vector3 relativeRotationVelocity;

        internal readonly List<Math.IObjectList> ListsBelongingTo = new List<Math.IObjectList>();

        public PositionedObject Parent { get; private set; }
        public InstructionList Instructions { get; } = new InstructionList();

        public float X { get { return Position.X; } set { Position.X = value; } }
        public float Y { get { return Position.Y; } set { Position.Y = value; } }
        public float Z { get { return Position.Z; } set { Position.Z = value; } }
        public float XVelocity { get { return Velocity.X; } set { Velocity.X = value; } }
        public float YVelocity { get { return Velocity.Y; } set { Velocity.Y = value; } }
        public float ZVelocity { get { return Velocity.Z; } set { Velocity.Z = value; } }
        public float XAcceleration { get { return Acceleration.X; } set { Acceleration.X = value; } }
        public float YAcceleration { get { return Acceleration.Y; } set { Acceleration.Y = value; } }
        public float ZAcceleration { get { return Acceleration.Z; } set { Acceleration.Z = value; } }
        public float RotationX { get { return rotation.X; } set { rotation.X = value; } }
        public float RotationY { get { return rotation.Y; } set { rotation.Y = value; } }
        public float RotationZ { get { return rotation.Z; } set { rotation.Z = value; } }
        public float RotationXVelocity { get { return rotationVelocity.X; } set { rotationVelocity.X = value; } }
        public float RotationYVelocity { get { return rotationVelocity.Y; } set { rotationVelocity.Y = value; } }
        public float RotationZVelocity { get { return rotationVelocity.Z; } set { rotationVelocity.Z = value; } }
        public float RelativeX { get { return RelativePosition.X; } set { RelativePosition.X = value; } }
        public float RelativeY { get { return RelativePosition.Y; } set { RelativePosition.Y = value; } }
        public float RelativeZ { get { return RelativePosition.Z; } set { RelativePosition.Z = value; } }
        public float RelativeXVelocity { get { return RelativeVelocity.X; } set { RelativeVelocity.X = value; } }
        public float RelativeYVelocity { get { return RelativeVelocity.Y; } set { RelativeVelocity.Y = value; } }
        public float RelativeZVelocity { get { return RelativeVelocity.Z; } set { RelativeVelocity.Z = value; } }
        public float RelativeXAcceleration { get { return RelativeAcceleration.X; } set { RelativeAcceleration.X = value; } }
        public float RelativeYAcceleration { get { return RelativeAcceleration.Y; } set { RelativeAcceleration.Y = value; } }
        public float RelativeZAcceleration { get { return RelativeAcceleration.Z; } set { RelativeAcceleration.Z = value; } }
        public float RelativeRotationX { get { return relativeRotation.X; } set { relativeRotation.X = value; } }
        public float RelativeRotationY { get { return relativeRotation.Y; } set { relativeRotation.Y = value; } }
        public float RelativeRotationZ { get { return relativeRotation.Z; } set { relativeRotation.Z = value; } }
        public float RelativeRotationXVelocity { get { return relativeRotationVelocity.X; } set { relativeRotationVelocity.X = value; } }
        public float RelativeRotationYVelocity { get { return relativeRotationVelocity.Y; } set { relativeRotationVelocity.Y = value; } }
        public float RelativeRotationZVelocity { get { return relativeRotationVelocity.Z; } set { relativeRotationVelocity.Z = value; } }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// With changeRelative the object stays where it is and its relative position and rotation
        /// are worked out from the parent's; without, it keeps its relative values.
        /// </summary>
        public void AttachTo(PositionedObject newParent, bool changeRelative)
        {
            // The offset is turned back only by the parent's RotationZ, unlike FlatRedBall, which
            // uses the parent's full rotation matrix, so a parent turned about X or Y gives other
            // relative values here.
            if (changeRelative)
            {
                Vector3 offset = Position - newParent.Position;
                RelativePosition = Vector3.Transform(offset, Matrix.CreateRotationZ(-newParent.RotationZ));
                relativeRotation = rotation - newParent.rotation;
            }
            Parent = newParent;
        }

        /// <summary>
        /// The engine calls this each frame on every object it manages: it moves the object (or,
        /// when attached, its relative values) by velocity and acceleration.
        /// </summary>
        public virtual void TimedActivity(float secondDifference, double secondDifferenceSquaredDividedByTwo, float secondsPassedLastFrame)
        {
            float half = (float)secondDifferenceSquaredDividedByTwo;
            if (Parent == null)
            {
                // No drag is applied here, unlike FlatRedBall's TimedActivity, which also slows
                // the velocity by the object's Drag.
                Position += Velocity * secondDifference + Acceleration * half;
                Velocity += Acceleration * secondDifference;
                rotation += rotationVelocity * secondDifference;
            }
            else
            {
                RelativePosition += RelativeVelocity * secondDifference + RelativeAcceleration * half;
                RelativeVelocity += RelativeAcceleration * secondDifference;
                relativeRotation += relativeRotationVelocity * secondDifference;
            }
        }

        /// <summary>Puts an attached object at its parent's position plus its relative one, turned with the parent.</summary>
        internal void UpdateDependencies()
        {
            if (Parent == null)
                return;
            Parent.UpdateDependencies();
            // Only the parent's Z turn is applied and only RotationZ is set, where FlatRedBall
            // composes the full rotation matrices, so relative X and Y rotation never reach the
            // attached object here.
            Position = Parent.Position + Vector3.Transform(RelativePosition, Matrix.CreateRotationZ(Parent.RotationZ));
            RotationZ = Parent.RotationZ + RelativeRotationZ;
        }

        internal PositionedObject TopParent
        {
            get { return Parent == null ? this : Parent.TopParent; }
        }

        internal void RemoveSelfFromListsBelongingTo()
        {
            for (int i = ListsBelongingTo.Count - 1; i >= 0; i--)
                ListsBelongingTo[i].RemoveObject(this);
        }
    }
}

namespace FlatRedBall.Math
{
    internal interface IObjectList
    {
        void RemoveObject(PositionedObject item);
    }

    /// <summary>
    /// A list whose members know it: an object that the engine removes leaves every such list.
    /// </summary>
    public class PositionedObjectList<T> : IEnumerable<T>, IObjectList where T : PositionedObject
    {
        private readonly List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public T Last
        {
            get { return items.Count == 0 ? null : items[items.Count - 1]; }
        }

        public void Add(T item)
        {
            items.Add(item);
            item.ListsBelongingTo.Add(this);
        }

        public void AddRange(IEnumerable<T> range)
        {
            foreach (T item in new List<T>(range))
                Add(item);
        }

        public void Remove(T item)
        {
            if (items.Remove(item))
                item.ListsBelongingTo.Remove(this);
        }

        public void Clear()
        {
            foreach (T item in items)
                item.ListsBelongingTo.Remove(this);
            items.Clear();
        }

        void IObjectList.RemoveObject(PositionedObject item)
        {
            Remove((T)item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
