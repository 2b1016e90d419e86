namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// Represents one sort condition with name and direction
    /// </summary>
    public class SortCondition
    {
        /// <summary>
        /// Constant for sorting ascending
        /// </summary>
        private const string ASC = "ASC";

        /// <summary>
        /// Constant for sorting descending
        /// </summary>
        private const string DESC = "DESC";

        /// <summary>
        /// Path list of attribute names (member selector)
        /// </summary>
        private IList<string> m_path;

        /// <summary>
        /// SortDirection of a sort condition (Asc or Desc)
        /// </summary>
        private SortDirection m_direction;

        /// <summary>
        /// Constructor
        /// </summary>
        public SortCondition(string sortConditionString)
        {
            if (sortConditionString == null)
            {
                // Null is rejected before trimming. Empty or blank strings fail the syntax check
                // below.
                throw new ArgumentNullException("sortConditionString");
            }

            this.m_path = new List<string>();
            sortConditionString = sortConditionString.Trim();

            // See some syntax check
            string[] elements = sortConditionString.Split(new char[] { ' ' });

            // There must be exactly 2 elements -> else throw error
            if (elements.Length != 2)
            {
                // Splits on single spaces only. "Name  ASC" with two spaces gives three elements
                // and is rejected, and tabs do not separate.
                throw new ArgumentException("Wrong syntax.", "sortConditionString");
            }

            // The second element indicates the direction - must be "ASC" or "DESC", else throw error
            if (elements[1].Equals(ASC))
            {
                // The direction match is case-sensitive and ordinal, so "asc" is rejected.
                this.m_direction = SortDirection.Ascending;
            }
            else if (elements[1].Equals(DESC))
            {
                this.m_direction = SortDirection.Descending;
            }
            else
            {
                throw new ArgumentException("Wrong syntax.", "sortConditionString");
            }

            // The first element is the attribute path
            elements = elements[0].Split(new char[] { '.' });
            if (elements.Length == 0)
            {
                throw new ArgumentException("Wrong syntax.", "sortConditionString");
            }

            // Path entries keep their order, and the first is resolved first. Empty segments, such
            // as those from "A..B", are kept as empty names.
            for (int i = 0; i < elements.Length; i++)
            {
                this.m_path.Add(elements[i]);
            }
        }

        /// <summary>
        /// Gets the direction of a sortcondition
        /// </summary>
        public SortDirection Direction
        {
            get { return this.m_direction; }
        }

        /// <summary>
        /// Gets a list of strings representing the way of piling up of member selectors
        /// </summary>
        public IList<string> Path
        {
            get { return this.m_path; }
        }
    }
}
