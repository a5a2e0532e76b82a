/*
 * Marks properties with a name, a group and an index, which are kept in three fields and exposed
 * through read-write properties. The parameterless constructor leaves Name and Group null and
 * Index 0 until they are set, for example by named arguments where the attribute is applied.
 */
using System;


namespace GARMERIO
{
    [AttributeUsage(AttributeTargets.Property)]
    class SteelBarDYAttribute : Attribute
    {
        private string m_name;
        private string m_group;
        private int m_index;

        public SteelBarDYAttribute()
        {
        }

        /// <summary>
        /// className is stored as Name and groupName as Group.
        /// </summary>
        public SteelBarDYAttribute(string className, string groupName, int index)
        {
            m_name = className;
            m_group = groupName;
            m_index = index;
        }

        public string Name
        {
            get
            {
                return (m_name);
            }
            set
            {
                m_name = value;
            }
        }

        public string Group
        {
            get
            {
                return (m_group);
            }
            set
            {
                m_group = value;
            }
        }

        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index = value;
            }
        }
    }
}
