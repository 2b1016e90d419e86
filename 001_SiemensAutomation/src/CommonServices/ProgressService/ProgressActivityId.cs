namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// Identifies the progress activity that the progress feedback messages belong to, and
    /// whether it runs in a background process.
    /// </summary>
    internal struct ProgressActivityId
    {
        private readonly int m_Id;
        private readonly bool m_IsBackground;

        internal ProgressActivityId(int id, bool isBackground)
        {
            m_Id = id;
            m_IsBackground = isBackground;
        }

        /// <summary>
        /// The id sent with each progress message.
        /// </summary>
        public int Id
        {
            get { return m_Id; }
        }

        public bool IsBackground
        {
            get { return m_IsBackground; }
        }

        public override string ToString()
        {
            return m_Id.ToString();
        }
    }
}
