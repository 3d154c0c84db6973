/*
 * Holds console variables in insertion order and indexes them by integer Id for fast lookup. Add
 * and Remove keep the list and the dictionary in step, so Count, enumeration and the two Find
 * methods all see the same set. Find by id uses the dictionary, while Find by name scans the list,
 * and enumeration yields the list's insertion order. The attribute can mark classes only.
 */
using System.Collections;
using System.Collections.Generic;

namespace LunarConsolePlugin
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class CVarContainerAttribute : System.Attribute
    {
        public CVarContainerAttribute() { }
    }

    public class CVarList : IEnumerable<CVar>
    {
        //================================================================================
        // Data
        //--------------------------------------------------------------------------------
        private readonly List<CVar> m_variables;
        /// <summary>
        /// Mirrors m_variables, keyed by each variable's Id.
        /// </summary>
        private readonly Dictionary<int, CVar> m_lookupById;

        //================================================================================
        // Properties
        //--------------------------------------------------------------------------------
        public int Count
        {
            get { return m_variables.Count;  }
        }

        //================================================================================
        // Constructor
        //--------------------------------------------------------------------------------
        public CVarList()
        {
            m_variables = new List<CVar>();
            m_lookupById = new Dictionary<int, CVar>();
        }

        //================================================================================
        // Modification
        //--------------------------------------------------------------------------------
        public void Add(CVar variable)
        {
            m_variables.Add(variable);
            // Dictionary.Add throws ArgumentException when a variable with the same Id is already
            // present.
            m_lookupById.Add(variable.Id, variable);
        }

        public bool Remove(int id)
        {
            CVar variable;
            if (m_lookupById.TryGetValue(id, out variable))
            {
                m_lookupById.Remove(id);
                // List removal is a linear search over all variables.
                m_variables.Remove(variable);
                return true;
            }

            return false;
        }

        //================================================================================
        // Queries
        //--------------------------------------------------------------------------------
        public CVar Find(int id)
        {
            CVar variable;
            return m_lookupById.TryGetValue(id, out variable) ? variable : null;
        }

        public CVar Find(string name)
        {
            foreach (CVar variable in m_variables)
            {
                // Linear scan with ordinal, case-sensitive string equality; the first variable
                // with the name wins, and the result is null when none matches.
                if (variable.Name == name)
                {
                    return variable;
                }
            }

            return null;
        }

        //================================================================================
        // Clear
        //--------------------------------------------------------------------------------
        public void Clear()
        {
            m_variables.Clear();
            m_lookupById.Clear();
        }

        //================================================================================
        // IEnumerator<CVar>
        //--------------------------------------------------------------------------------
        public IEnumerator<CVar> GetEnumerator()
        {
            // List enumeration, so adding or removing variables while iterating throws
            // InvalidOperationException.
            return m_variables.GetEnumerator();
        }

        //================================================================================
        // IEnumerator
        //--------------------------------------------------------------------------------
        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_variables.GetEnumerator();
        }
    }
}
