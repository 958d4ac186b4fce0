// Stand-in for the ActiveDs COM interop assembly (Interop.ActiveDs): only the member that
// Melretro.SharePoint's ActiveDirectoryHelper calls. The group's members are enumerated.
namespace ActiveDs
{
    using System.Collections;

    /// <summary>
    /// The members of an Active Directory group, as DirectoryEntry.Invoke("members") returns them.
    /// </summary>
    public interface IADsMembers : IEnumerable
    {
        int Count { get; }
    }
}
