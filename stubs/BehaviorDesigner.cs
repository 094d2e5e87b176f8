// Stand-in for Behavior Designer (BehaviorDesigner.Runtime, BehaviorDesigner.Runtime.Tasks): trees that keep their variables and run no tasks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public abstract class SharedVariable
    {
        public string Name { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }

    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }

        public override void SetValue(object value)
        {
            Value = (T)value;
        }
    }

    [Serializable]
    public class SharedGameObject : SharedVariable<GameObject>
    {
    }

    [Serializable]
    public class SharedGameObjectList : SharedVariable<List<GameObject>>
    {
        public SharedGameObjectList()
        {
            Value = new List<GameObject>();
        }
    }

    [Serializable]
    public class SharedObject : SharedVariable<object>
    {
    }

    /// <summary>
    /// In this stub the tree only stores variables and never runs tasks, whereas a Behavior
    /// Designer tree executes its task graph while enabled.
    /// </summary>
    public class BehaviorTree : MonoBehaviour
    {
        private Dictionary<string, SharedVariable> variables;

        public int Group { get; set; }

        public SharedVariable GetVariable(string name)
        {
            SharedVariable variable;
            if (variables != null && variables.TryGetValue(name, out variable))
            {
                return variable;
            }
            return null;
        }

        public void SetVariable(string name, SharedVariable item)
        {
            if (variables == null)
            {
                variables = new Dictionary<string, SharedVariable>();
            }
            item.Name = name;
            variables[name] = item;
        }

        public void SetVariableValue(string name, object value)
        {
            SharedVariable variable = GetVariable(name);
            if (variable == null)
            {
                variable = value is GameObject ? (SharedVariable)new SharedGameObject() : new SharedObject();
                SetVariable(name, variable);
            }
            variable.SetValue(value);
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }
}
