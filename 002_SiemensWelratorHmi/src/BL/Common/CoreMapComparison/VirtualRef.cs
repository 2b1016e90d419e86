/*
 * Value type holding a parent path, an identifier of caller-chosen type and an indirect-address
 * flag, each readable and writable through properties.
 */
namespace Siemens.Welrator.Hmi.BL.Common.CoreMapComparison
{
public struct VirtualRef<IDT>
{
    private IDT m_id;
    private string m_parentPath;
    private bool m_indirectAddress;

    /// <summary>
    /// indirectAddress defaults to false when omitted.
    /// </summary>
    public VirtualRef(string parentPath, IDT id, bool indirectAddress = false)
    {
        // Initialize
        m_parentPath = parentPath;
        m_id = id;
        m_indirectAddress = indirectAddress;

    }

    public IDT Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public string ParentPath
    {
        get { return m_parentPath; }
        set { m_parentPath = value; }
    }

    public bool IndirectAddress
    {
        get { return m_indirectAddress; }
        set { m_indirectAddress = value; }
    }
}
}
