// Stand-in for the ADODB interop assembly (Microsoft ActiveX Data Objects), which no registry
// serves: only the declaration that 009 names. Nothing calls its members, and there is no COM here.
namespace ADODB
{
    /// <summary>
    /// An ADO connection, as IDFExt.DataFormConnection takes it.
    /// </summary>
    public interface Connection
    {
    }
}
