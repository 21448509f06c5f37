// Stand-in for the Microsoft.Management.Infrastructure package, whose real assembly needs the
// native libmi that no registry serves for Linux. It holds only the members the program calls;
// CimSession.cs serves the host behind them.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Management.Infrastructure
{
    public enum CimFlags { None, In }

    /// <summary>What a property, a method parameter and a return value share.</summary>
    public abstract class CimNamedValue
    {
        public string Name { get; protected set; }
        public object Value { get; set; }
    }

    public class CimProperty : CimNamedValue
    {
        internal CimProperty(string name, object value) { Name = name; Value = value; }
    }

    public class CimMethodParameter : CimNamedValue
    {
        public static CimMethodParameter Create(string name, object value, CimFlags flags)
        {
            return new CimMethodParameter { Name = name, Value = value };
        }
    }

    public class CimMethodReturnValue : CimNamedValue
    {
    }

    /// <summary>Items by name; a missing name gives null.</summary>
    public class CimKeyedCollection<T> : IEnumerable<T> where T : CimNamedValue
    {
        private readonly List<T> m_Items = new List<T>();

        public T this[string name] => m_Items.Find(item => item.Name == name);

        public void Add(T item) => m_Items.Add(item);

        public IEnumerator<T> GetEnumerator() => m_Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CimMethodParametersCollection : CimKeyedCollection<CimMethodParameter>
    {
    }

    public class CimInstance
    {
        internal readonly string ClassName;

        public CimInstance(string className)
        {
            ClassName = className;
        }

        public CimInstance(CimInstance cimInstanceToClone) : this(cimInstanceToClone.ClassName)
        {
            foreach (CimProperty property in cimInstanceToClone.CimInstanceProperties)
            {
                CimInstanceProperties.Add(new CimProperty(property.Name, property.Value));
            }
        }

        public CimKeyedCollection<CimProperty> CimInstanceProperties { get; } = new CimKeyedCollection<CimProperty>();
    }

    public class CimMethodResult
    {
        public CimMethodReturnValue ReturnValue { get; } = new CimMethodReturnValue();
        public CimKeyedCollection<CimMethodParameter> OutParameters { get; } = new CimKeyedCollection<CimMethodParameter>();
    }
}
