// Stand-in for System.Data.SqlServerCe.SqlCeParameter and SqlCeParameterCollection (SQL Server
// Compact). The parameter keeps its name, DbType, value and direction; SqlCeCommand converts the
// value to the DbType when the command runs.

using System;
using System.Collections;
using System.Data;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A named parameter of a <see cref="SqlCeCommand"/>.
    /// </summary>
    public sealed class SqlCeParameter : IDataParameter
    {
        private string m_sName = string.Empty;
        private DbType m_DbType = DbType.Object;
        private bool m_bDbTypeSet;
        private object m_Value;
        private ParameterDirection m_Direction = ParameterDirection.Input;

        /// <summary>
        /// The constructor that <c>new SqlCeParameter(name, DbType.Int32)</c> binds to, since SQL CE
        /// has no (string, DbType) overload. A DbType given here is taken as the parameter's type
        /// (MelretroSqlCeSupport.GetParameter passes its DbType this way and sets Value after);
        /// anything else is the value.
        /// </summary>
        public SqlCeParameter(string sName, object value)
        {
            ParameterName = sName;
            if (value is DbType)
            {
                DbType = (DbType)value;
            }
            else
            {
                m_Value = value;
            }
        }

        public string ParameterName
        {
            get { return m_sName; }
            set { m_sName = value ?? string.Empty; }
        }

        /// <summary>
        /// The type the value is converted to when the command runs. Until it is set, the value is
        /// passed on as it is and this reads DbType.Object.
        /// </summary>
        public DbType DbType
        {
            get { return m_DbType; }
            set
            {
                m_DbType = value;
                m_bDbTypeSet = true;
            }
        }

        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        /// <summary>
        /// Only Input is supported by the stand-in; a command with another direction fails when it runs.
        /// </summary>
        public ParameterDirection Direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        public bool IsNullable
        {
            get { return true; }
        }

        public string SourceColumn { get; set; }

        public DataRowVersion SourceVersion { get; set; }

        /// <summary>
        /// The value as the CLR type of its DbType (current culture), e.g. "False" as DbType.Boolean
        /// gives false and "12" as DbType.Int64 gives 12L. Null gives DBNull. Throws FormatException
        /// or InvalidCastException for a value that does not convert.
        /// </summary>
        internal object GetConvertedValue()
        {
            if (m_Value == null || m_Value is DBNull)
            {
                return DBNull.Value;
            }
            if (!m_bDbTypeSet)
            {
                return m_Value;
            }
            IFormatProvider culture = System.Globalization.CultureInfo.CurrentCulture;
            switch (m_DbType)
            {
                case DbType.Boolean:
                    return Convert.ToBoolean(m_Value, culture);
                case DbType.Int32:
                    return Convert.ToInt32(m_Value, culture);
                case DbType.Int64:
                    return Convert.ToInt64(m_Value, culture);
                case DbType.DateTime:
                    return Convert.ToDateTime(m_Value, culture);
                case DbType.String:
                    return Convert.ToString(m_Value, culture);
                default:
                    return m_Value;
            }
        }
    }

    /// <summary>
    /// The parameters of one <see cref="SqlCeCommand"/>; holds only <see cref="SqlCeParameter"/>s.
    /// </summary>
    internal sealed class SqlCeParameterCollection : CollectionBase, IDataParameterCollection
    {
        internal SqlCeParameterCollection()
        {
        }

        public object this[string sParameterName]
        {
            get { return List[IndexOf(sParameterName)]; }
            set { List[IndexOf(sParameterName)] = value; }
        }

        public bool Contains(string sParameterName)
        {
            return IndexOf(sParameterName) >= 0;
        }

        public int IndexOf(string sParameterName)
        {
            for (int n = 0; n < List.Count; n++)
            {
                if (string.Equals(((SqlCeParameter)List[n]).ParameterName, sParameterName, StringComparison.OrdinalIgnoreCase))
                {
                    return n;
                }
            }
            return -1;
        }

        public void RemoveAt(string sParameterName)
        {
            List.RemoveAt(IndexOf(sParameterName));
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is SqlCeParameter))
            {
                throw new InvalidCastException("Only SqlCeParameter objects can be added to a SqlCeParameterCollection.");
            }
        }
    }
}
