/*
 * StringSearchOption bundles four independent flags for a string search (match case, whole word,
 * wildcard, search upward), and StringSetEventArgs carries one replaceable string through an
 * event. Neither type checks or combines the values it holds.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Hmi.BL.Basics;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// bundles options for string search dialog
    /// </summary>
    public struct StringSearchOption
    {
        /// <summary>
        /// default(StringSearchOption) has every flag false. The parameter order puts useWildcard
        /// before searchUp, which differs from the order of the properties.
        /// </summary>
        public StringSearchOption(bool matchCase, bool wholeWord, bool useWildcard, bool searchUp)
        {
            this.matchCase = matchCase;
            this.wholeWord = wholeWord;
            this.useWildcard = useWildcard;
            this.searchUp = searchUp;
        }

        private bool matchCase;
        private bool wholeWord;
        private bool useWildcard;
        private bool searchUp;



        public bool MatchCase
        {
            get { return this.matchCase; }
            set { this.matchCase = value; }
        }

        public bool WholeWord
        {
            get { return this.wholeWord; }
            set { this.wholeWord = value; }
        }



        public bool SearchUp
        {
            get { return this.searchUp; }
            set { this.searchUp = value; }
        }

        public bool UseWildcard
        {
            get { return this.useWildcard; }
            set { this.useWildcard = value; }
        }


    }

    public class StringSetEventArgs : EventArgs
    {
        private string setString = string.Empty;

        /// <summary>
        /// The constructor overwrites the empty-string initializer, so passing null leaves
        /// SetString null.
        /// </summary>
        public StringSetEventArgs(string strToSet)
        {
            setString = strToSet;
        }

        public string SetString
        {
            get
            {
                return setString;
            }
            set
            {
                setString = value;
            }
        }
    }
}
