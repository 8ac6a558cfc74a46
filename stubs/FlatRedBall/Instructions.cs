// Stand-in for FlatRedBall's instructions: a value or a method call timed for a moment of the
// engine's clock, run by the engine's frame once due; pausing the engine holds them back.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FlatRedBall.Instructions
{
    public abstract class Instruction
    {
        internal double TimeToExecute { get; set; }

        internal abstract void Execute();
    }

    /// <summary>Sets the named property or field of the target to the value.</summary>
    public class Instruction<T, V> : Instruction
    {
        private readonly T target;
        private readonly string member;
        private readonly V value;

        public Instruction(T target, string member, V value, double timeToExecute)
        {
            this.target = target;
            this.member = member;
            this.value = value;
            TimeToExecute = timeToExecute;
        }

        internal override void Execute()
        {
            PropertyInfo property = typeof(T).GetProperty(member);
            if (property != null)
                property.SetValue(target, value);
            else
                typeof(T).GetField(member).SetValue(target, value);
        }
    }

    /// <summary>Calls the named method of the target, public or not.</summary>
    public class MethodInstruction<T> : Instruction
    {
        private readonly T target;
        private readonly string methodName;
        private readonly object[] arguments;

        public MethodInstruction(T target, string methodName, object[] arguments, double timeToExecute)
        {
            this.target = target;
            this.methodName = methodName;
            this.arguments = arguments;
            TimeToExecute = timeToExecute;
        }

        internal override void Execute()
        {
            typeof(T).GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(target, arguments);
        }
    }

    public class InstructionList : List<Instruction>
    {
        public void ShiftTime(double timeToShift)
        {
            foreach (Instruction instruction in this)
                instruction.TimeToExecute += timeToShift;
        }

        /// <summary>Runs, earliest first, every instruction whose time has come.</summary>
        internal void ExecuteDue(double currentTime)
        {
            List<Instruction> due = this.Where(i => i.TimeToExecute <= currentTime).OrderBy(i => i.TimeToExecute).ToList();
            foreach (Instruction instruction in due)
            {
                Remove(instruction);
                instruction.Execute();
            }
        }
    }

    public static class InstructionManager
    {
        internal static bool IsEnginePaused { get; private set; }

        public static void PauseEngine()
        {
            IsEnginePaused = true;
        }

        public static void UnpauseEngine()
        {
            IsEnginePaused = false;
        }
    }
}
