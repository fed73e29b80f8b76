// Stand-in for Oracle's ODP.NET driver (Oracle.DataAccess 11.2.0.3.0), not Oracle's code:
// no Oracle client or server runs here, so every call is handed to PostgreSQL through Npgsql.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    /// <summary>コマンドのパラメータ(OracleParameterのみ)</summary>
    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> parameters = new List<OracleParameter>();

        /// <summary>型を指定したパラメータを追加して返す</summary>
        public OracleParameter Add(string parameterName, OracleDbType dbType)
        {
            OracleParameter parameter = new OracleParameter(parameterName, dbType);
            parameters.Add(parameter);
            return parameter;
        }

        public override int Add(object value)
        {
            parameters.Add((OracleParameter)value);
            return parameters.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override int Count => parameters.Count;
        public override object SyncRoot => ((ICollection)parameters).SyncRoot;
        public override void Clear() => parameters.Clear();
        public override bool Contains(object value) => IndexOf(value) >= 0;
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)parameters).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => parameters.GetEnumerator();
        public override int IndexOf(object value) => parameters.IndexOf(value as OracleParameter);
        public override int IndexOf(string parameterName) => parameters.FindIndex(parameter => parameter.ParameterName == parameterName);
        public override void Insert(int index, object value) => parameters.Insert(index, (OracleParameter)value);
        public override void Remove(object value) => parameters.Remove((OracleParameter)value);
        public override void RemoveAt(int index) => parameters.RemoveAt(index);
        public override void RemoveAt(string parameterName) => parameters.RemoveAt(IndexOf(parameterName));
        protected override DbParameter GetParameter(int index) => parameters[index];
        protected override DbParameter GetParameter(string parameterName) => parameters[IndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => parameters[index] = (OracleParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => parameters[IndexOf(parameterName)] = (OracleParameter)value;
    }
}
