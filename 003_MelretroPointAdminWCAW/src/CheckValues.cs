/*
 * Lists three states a check value can take: Checked, Unchecked and Indeterminate.
 */
namespace Melretro.PointAdmin.WCAW {
    public enum CheckValues {
        Checked,
        Unchecked,
        Indeterminate
    }
}
