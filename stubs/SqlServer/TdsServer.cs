// Stand-in for Microsoft SQL Server, which these machines lack: a TDS server on 127.0.0.1 that keeps each
// database in a SQLite file, so that SqlClient, Dapper and EF6 run unchanged. It rewrites only the T-SQL
// that the project's code and EF6 send and SQLite does not take.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public class TdsServer
    {
        /// <summary>
        /// SQL Server runs T-SQL as sent, but here each statement first passes through these
        /// replacements in order, and any other T-SQL reaches SQLite unchanged. An IF db_id test
        /// becomes SELECT 1 together with all text after it, and INFORMATION_SCHEMA.TABLES lists
        /// every SQLite table under schema dbo.
        /// </summary>
        private static readonly string[][] Rewrites =
        {
            new[] { @"IF db_id\(.*", "SELECT 1" },
            new[] { @"\[dbo\]\.", "" },
            new[] { @"(?<![\w'])N'", "'" },
            new[] { @"\b0x([0-9A-Fa-f]*)", "X'$1'" },
            new[] { @"\bINSERT \[", "INSERT INTO [" },
            new[] { @"\bDELETE \[", "DELETE FROM [" },
            new[] { @"\( SELECT TOP \((\d+)\)(.*)\)(\s+AS \[Limit)", "( SELECT$2 LIMIT $1)$3" },
            new[] { @"^\s*SELECT TOP \((\d+)\)(.*)$", "SELECT$2 LIMIT $1" },
            new[] { @"\)\s*SELECT (.*)WHERE @@ROWCOUNT > 0 AND (.*) = scope_identity\(\)", ");SELECT $1WHERE changes() > 0 AND $2 = last_insert_rowid()" },
            new[] { @"\[int\] NOT NULL IDENTITY", "INTEGER NOT NULL" },
            new[] { @"\(max\)", "" },
            new[] { @"as bit\)( END)? AS \[(\w+)\]", "as bit)$1 AS [$2:bit]" },
            new[] { @"INFORMATION_SCHEMA\.TABLES", "(SELECT 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, 'BASE TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type = 'table')" },
            new[] { @"\+ '\.' \+", "|| '.' ||" },
        };

        private readonly Stream stream;
        private readonly string folder;
        private SqliteConnection connection;

        private TdsServer(Stream stream, string folder)
        {
            this.stream = stream;
            this.folder = folder;
        }

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(int port, string folder)
        {
            Directory.CreateDirectory(folder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(new TdsServer(client.GetStream(), folder).Serve) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    int type;
                    byte[] data = Receive(out type);
                    BinaryReader request = new BinaryReader(new MemoryStream(data));
                    MemoryStream reply = new MemoryStream();
                    BinaryWriter writer = new BinaryWriter(reply);
                    if (type == 0x12)
                    {
                        // Every pre-login gets the same fixed reply, whatever options the client
                        // sends.
                        writer.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 10, 50, 0, 0, 0, 0, 2 });
                    }
                    else if (type == 0x10)
                    {
                        Login(data, writer);
                    }
                    else
                    {
                        int headers = request.ReadInt32();
                        request.ReadBytes(headers - 4);
                        if (type == 1)
                        {
                            Execute(writer, Encoding.Unicode.GetString(data, headers, data.Length - headers), new List<SqliteParameter>());
                        }
                        else if (type == 3)
                        {
                            Call(request, writer);
                        }
                        else
                        {
                            Transaction(request.ReadUInt16(), writer);
                        }
                    }
                    Send(reply.ToArray());
                }
            }
            catch (Exception)
            {
                stream.Dispose();
                connection?.Dispose();
            }
        }

        private byte[] Receive(out int type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(body);
                message.Write(body);
            }
            while ((header[1] & 1) == 0);
            type = header[0];
            return message.ToArray();
        }

        private void Send(byte[] data)
        {
            int offset = 0;
            do
            {
                int size = Math.Min(4088, data.Length - offset);
                byte status = (byte)(offset + size == data.Length ? 1 : 0);
                stream.Write(new byte[] { 4, status, (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, 1, 0 });
                stream.Write(data, offset, size);
                offset += size;
            }
            while (offset < data.Length);
        }

        /// <summary>
        /// Unlike SQL Server, no user name or password is checked. Only the database name is read,
        /// and opening the SQLite file of that name creates it when missing instead of refusing the
        /// login.
        /// </summary>
        private void Login(byte[] login, BinaryWriter writer)
        {
            string database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
            connection = new SqliteConnection("Data Source=" + Path.Combine(folder, database + ".db"));
            connection.Open();
            writer.Write(new byte[] { 0xE3, (byte)(3 + 2 * database.Length), 0, 1, (byte)database.Length });
            writer.Write(Encoding.Unicode.GetBytes(database));
            writer.Write(new byte[] { 0, 0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0, 0xAD, 10, 0, 1, 0x74, 0, 0, 4, 0, 10, 50, 0, 0 });
            Done(writer, 0, 0, 0);
        }

        /// <summary>
        /// Only type 5 begins and only 7 commits. Any other request type, a savepoint request
        /// included, rolls back, and the isolation level that SQL Server would apply on begin is
        /// never read.
        /// </summary>
        private void Transaction(int requestType, BinaryWriter writer)
        {
            int change = requestType == 5 ? 8 : requestType == 7 ? 9 : 10;
            new SqliteCommand(change == 8 ? "BEGIN" : change == 9 ? "COMMIT" : "ROLLBACK", connection).ExecuteNonQuery();
            writer.Write(new byte[] { 0xE3, 11, 0, (byte)change });
            if (change != 8)
            {
                writer.Write((byte)0);
            }
            writer.Write((byte)8);
            writer.Write(1L);
            if (change == 8)
            {
                writer.Write((byte)0);
            }
            Done(writer, 0, 0, 0);
        }

        private void Call(BinaryReader request, BinaryWriter writer)
        {
            request.ReadBytes(request.ReadUInt16() == 0xFFFF ? 4 : 0);
            string sql = null;
            List<SqliteParameter> parameters = new List<SqliteParameter>();
            for (int index = 0; request.BaseStream.Position < request.BaseStream.Length; index++)
            {
                string name = Encoding.Unicode.GetString(request.ReadBytes(request.ReadByte() * 2));
                request.ReadByte();
                object value = ReadValue(request);
                if (index == 0)
                {
                    sql = (string)value;
                }
                else if (index > 1)
                {
                    parameters.Add(new SqliteParameter(name, value));
                }
            }
            Execute(writer, sql, parameters);
        }

        private static object ReadValue(BinaryReader request)
        {
            byte type = request.ReadByte();
            if (type == 0xE7)
            {
                ushort size = request.ReadUInt16();
                request.ReadBytes(5);
                if (size != 0xFFFF)
                {
                    size = request.ReadUInt16();
                    return size == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(request.ReadBytes(size));
                }
                if (request.ReadUInt64() == ulong.MaxValue)
                {
                    return DBNull.Value;
                }
                MemoryStream text = new MemoryStream();
                for (int chunk = request.ReadInt32(); chunk > 0; chunk = request.ReadInt32())
                {
                    text.Write(request.ReadBytes(chunk));
                }
                return Encoding.Unicode.GetString(text.ToArray());
            }
            request.ReadByte();
            int length = request.ReadByte();
            if (length == 0)
            {
                return DBNull.Value;
            }
            byte[] data = request.ReadBytes(length);
            switch (type)
            {
                case 0x26:
                    return length == 1 ? data[0] : length == 2 ? BitConverter.ToInt16(data) : length == 4 ? BitConverter.ToInt32(data) : BitConverter.ToInt64(data);
                case 0x68:
                    return data[0] != 0;
                case 0x6D:
                    return length == 8 ? BitConverter.ToDouble(data) : BitConverter.ToSingle(data);
                default:
                    throw new NotSupportedException("TDS type " + type);
            }
        }

        private void Execute(BinaryWriter writer, string sql, List<SqliteParameter> parameters)
        {
            foreach (string[] rewrite in Rewrites)
            {
                sql = Regex.Replace(sql, rewrite[0], rewrite[1], RegexOptions.Singleline);
            }
            try
            {
                SqliteCommand command = new SqliteCommand(sql, connection);
                command.Parameters.AddRange(parameters);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount > 0)
                        {
                            WriteResult(writer, reader);
                        }
                    }
                    while (reader.NextResult());
                    Done(writer, reader.RecordsAffected < 0 ? 0 : 0x10, 0, reader.RecordsAffected);
                }
            }
            catch (Exception e)
            {
                // Every failure is reported with one fixed error number and the SQLite exception
                // text, where SQL Server sends the number and message of the specific error.
                writer.Write((byte)0xAA);
                writer.Write((ushort)(14 + 2 * e.Message.Length));
                writer.Write(50000);
                writer.Write(new byte[] { 1, 16 });
                writer.Write((ushort)e.Message.Length);
                writer.Write(Encoding.Unicode.GetBytes(e.Message));
                writer.Write(new byte[] { 0, 0, 0, 0, 0, 0 });
                Done(writer, 2, 0, 0);
            }
        }

        private static void WriteResult(BinaryWriter writer, SqliteDataReader reader)
        {
            byte[][] types = new byte[reader.FieldCount][];
            bool any = reader.Read();
            writer.Write((byte)0x81);
            writer.Write((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                string[] column = reader.GetName(i).Split(':');
                string name = (column.Length > 1 ? column[1] : reader.GetDataTypeName(i)).ToLowerInvariant();
                // SQL Server sends each column's real type, but here the type is guessed from
                // substrings of SQLite's declared type name, or of a suffix after a colon in the
                // column name. Decimal or datetime columns therefore come back as text.
                types[i] = name.Contains("bigint") ? new byte[] { 0x26, 8 } : name.Contains("int") ? new byte[] { 0x26, 4 }
                    : name.Contains("bit") ? new byte[] { 0x68, 1 } : name.Contains("float") || name.Contains("real") ? new byte[] { 0x6D, 8 }
                    : name.Contains("binary") || name.Contains("blob") ? new byte[] { 0xA5, 0xFF, 0xFF } : new byte[] { 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 };
                writer.Write(0);
                writer.Write((ushort)1);
                writer.Write(types[i]);
                writer.Write((byte)column[0].Length);
                writer.Write(Encoding.Unicode.GetBytes(column[0]));
            }
            int count = 0;
            for (; any; any = reader.Read(), count++)
            {
                writer.Write((byte)0xD1);
                for (int i = 0; i < types.Length; i++)
                {
                    object value = reader.GetValue(i);
                    if (types[i][0] == 0xE7 || types[i][0] == 0xA5)
                    {
                        byte[] data = value is byte[] bytes ? bytes : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                        writer.Write(value is DBNull ? ulong.MaxValue : (ulong)data.Length);
                        if (data.Length > 0)
                        {
                            writer.Write(data.Length);
                            writer.Write(data);
                        }
                        if (!(value is DBNull))
                        {
                            writer.Write(0);
                        }
                    }
                    else if (value is DBNull)
                    {
                        writer.Write((byte)0);
                    }
                    else
                    {
                        writer.Write(types[i][1]);
                        if (types[i][0] == 0x68)
                        {
                            writer.Write(Convert.ToBoolean(value));
                        }
                        else if (types[i][0] == 0x6D)
                        {
                            writer.Write(Convert.ToDouble(value));
                        }
                        else if (types[i][1] == 4)
                        {
                            writer.Write(Convert.ToInt32(value));
                        }
                        else
                        {
                            writer.Write(Convert.ToInt64(value));
                        }
                    }
                }
            }
            Done(writer, 0x11, 0xC1, count);
        }

        private static void Done(BinaryWriter writer, int status, int command, long count)
        {
            writer.Write((byte)0xFD);
            writer.Write((ushort)status);
            writer.Write((ushort)command);
            writer.Write(count);
        }
    }
}
