// Stand-in for Oracle's ODP.NET (Oracle.DataAccess), with only the members that QuaviTix's
// OracleWikiDataProvider calls. No Oracle server can be had here, so every call is handed on to
// PostgreSQL through Npgsql: a StoredProcedure command "Package.Function" with named parameters runs
// "SELECT * FROM Package.Function(i_Name => @i_Name, ...)". The connection string is an Npgsql one.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    public enum OracleDbType
    {
        Int32,
        RefCursor
    }

    public sealed class OracleConnection : IDisposable
    {
        internal NpgsqlConnection Connection { get; private set; }

        public OracleConnection(string connectionString)
        {
            Connection = new NpgsqlConnection(connectionString);
        }

        public void Open()
        {
            Connection.Open();
        }

        /// <summary>
        /// Starts a transaction; the commands of this connection run in it, as in ODP.NET.
        /// </summary>
        public OracleTransaction BeginTransaction()
        {
            return new OracleTransaction(Connection.BeginTransaction());
        }

        public OracleCommand CreateCommand()
        {
            return new OracleCommand(this);
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }

    public sealed class OracleTransaction : IDisposable
    {
        private NpgsqlTransaction transaction;

        internal OracleTransaction(NpgsqlTransaction transaction)
        {
            this.transaction = transaction;
        }

        public void Commit()
        {
            transaction.Commit();
        }

        public void Rollback()
        {
            transaction.Rollback();
        }

        public void Dispose()
        {
            transaction.Dispose();
        }
    }

    public sealed class OracleParameter
    {
        public string ParameterName { get; private set; }
        public OracleDbType OracleDbType { get; private set; }
        public ParameterDirection Direction { get; private set; }
        public object Value { get; set; }

        public OracleParameter(string parameterName, OracleDbType type, ParameterDirection direction)
        {
            ParameterName = parameterName;
            OracleDbType = type;
            Direction = direction;
        }
    }

    public sealed class OracleParameterCollection : List<OracleParameter>
    {
        public new OracleParameter Add(OracleParameter parameter)
        {
            base.Add(parameter);
            return parameter;
        }

        public OracleParameter Add(string name, object value)
        {
            return Add(new OracleParameter(name, default(OracleDbType), ParameterDirection.Input) { Value = value });
        }

        public OracleParameter Add(string name, OracleDbType type, ParameterDirection direction)
        {
            return Add(new OracleParameter(name, type, direction));
        }
    }

    public sealed class OracleCommand : IDisposable
    {
        private OracleConnection connection;

        public bool BindByName { get; set; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public OracleParameterCollection Parameters { get; private set; }

        internal OracleCommand(OracleConnection connection)
        {
            this.connection = connection;
            Parameters = new OracleParameterCollection();
        }

        /// <summary>
        /// Runs the function and reads all the rows it returns (its RefCursor) at once.
        /// </summary>
        public OracleDataReader ExecuteReader()
        {
            using (NpgsqlCommand command = CreateFunctionCall())
            using (DbDataReader reader = command.ExecuteReader())
            {
                return new OracleDataReader(reader);
            }
        }

        /// <summary>
        /// Runs the function; its result becomes the Value of an Int32 return parameter, if there is one.
        /// </summary>
        public int ExecuteNonQuery()
        {
            OracleParameter returnValue = Parameters.FirstOrDefault(p => p.Direction == ParameterDirection.ReturnValue);

            using (NpgsqlCommand command = CreateFunctionCall())
            {
                if (returnValue == null)
                    return command.ExecuteNonQuery();

                returnValue.Value = command.ExecuteScalar();
                return 1;
            }
        }

        /// <summary>
        /// Nothing to release: each call's Npgsql command is disposed as soon as it has run.
        /// </summary>
        public void Dispose()
        {
        }

        private NpgsqlCommand CreateFunctionCall()
        {
            // Text commands throw here, unlike ODP.NET, which runs them.
            if (CommandType != CommandType.StoredProcedure)
                throw new NotSupportedException("Only stored function calls are handed on to PostgreSQL.");

            NpgsqlCommand command = connection.Connection.CreateCommand();
            List<string> arguments = new List<string>();

            // BindByName is never read: arguments always bind by name, unlike ODP.NET, whose
            // default binds by position. Output and RefCursor parameters are not passed and never
            // get a Value, unlike ODP.NET, which fills them after the call.
            foreach (OracleParameter parameter in Parameters.Where(p => p.Direction == ParameterDirection.Input))
            {
                arguments.Add(parameter.ParameterName + " => @" + parameter.ParameterName);
                command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value ?? DBNull.Value);
            }

            command.CommandText = "SELECT * FROM " + CommandText + "(" + string.Join(", ", arguments) + ")";
            return command;
        }
    }

    /// <summary>
    /// The rows of a function's result, read to the end when the function runs, so that a connection can
    /// run another command while this reader is still in use. Columns are found without regard to case.
    /// </summary>
    public sealed class OracleDataReader : IDisposable
    {
        private Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private List<object[]> rows = new List<object[]>();
        private int current = -1;
        private bool closed;

        internal OracleDataReader(DbDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
                ordinals[reader.GetName(i)] = i;

            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }
        }

        public bool HasRows
        {
            get { return rows.Count > 0; }
        }

        public object this[string name]
        {
            get { return rows[current][ordinals[name]]; }
        }

        public bool Read()
        {
            if (closed)
                throw new InvalidOperationException("The reader is closed.");

            return ++current < rows.Count;
        }

        /// <summary>
        /// Closes the reader: as in ODP.NET, it can't be read once it is disposed.
        /// </summary>
        public void Dispose()
        {
            closed = true;
        }
    }
}

namespace Oracle.DataAccess.Types
{
    // ODP.NET's own value types; the stand-in's reader gives plain .NET values, so these are never returned.
    public struct OracleDecimal
    {
        public bool IsNull { get; private set; }
        public decimal Value { get; private set; }
    }

    public struct OracleString
    {
        public bool IsNull { get; private set; }
        public string Value { get; private set; }
    }
}
