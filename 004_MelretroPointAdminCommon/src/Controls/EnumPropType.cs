namespace Melretro.PointAdmin.Common.Controls
{
    /// <summary>
    /// Type of a configuration property's value. The numbers are stored in the snapshot
    /// database (SnapshotNameValues.SSType), so they must not change. Each PROPTYPE_ name is an
    /// alias of the short name with the same value. The default is String.
    /// </summary>
    public enum EnumPropType
    {
        String = 0,
        Boolean = 1,
        Number = 2,
        DateTime = 3,

        PROPTYPE_STRING = String,
        PROPTYPE_BOOLEAN = Boolean,
        PROPTYPE_LONG = Number,
        PROPTYPE_DATE = DateTime
    }
}
