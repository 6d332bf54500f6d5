// A stand-in for SQL Server, which cannot run here: a small TDS responder on 127.0.0.1 that answers
// every SQL batch or RPC with the tables of the DataSet it was given, one result set per table, in
// order, with columns of type Byte, Int16, Int32, Double, DateTime or String. No SQL parsing, no TLS,
// no authentication, and no data of its own.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public sealed class SqlServerStandIn : IDisposable
    {
        const int PacketSize = 4096;
        static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

        readonly DataSet data;
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly List<TcpClient> clients = new List<TcpClient>();

        public SqlServerStandIn(DataSet data)
        {
            this.data = data;
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public string ConnectionString
        {
            get { return "Data Source=127.0.0.1," + ((IPEndPoint)listener.LocalEndpoint).Port + ";User ID=any;Password=any;Encrypt=false;Pooling=false"; }
        }

        public void Dispose()
        {
            listener.Stop();
            lock (clients)
                foreach (var c in clients)
                    c.Close();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                lock (clients) clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    var stream = client.GetStream();
                    while (true)
                    {
                        switch (ReadMessage(stream))
                        {
                            case 0x12: Send(stream, PreLoginResponse()); break;
                            case 0x10: Send(stream, LoginResponse()); break;
                            case 0x01:
                            case 0x03: Send(stream, Results()); break;
                            case 0x06: Send(stream, Done(0x0020, 0, 0)); break;
                            default: return;
                        }
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally { lock (clients) clients.Remove(client); }
        }

        // Reads one whole message, packet by packet, and gives its type; a client that is gone
        // ends it with an EndOfStreamException.
        static int ReadMessage(Stream stream)
        {
            var header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                stream.ReadExactly(new byte[((header[2] << 8) | header[3]) - 8]);
            } while ((header[1] & 0x01) == 0);
            return header[0];
        }

        static void Send(Stream stream, byte[] body)
        {
            byte id = 1;
            int offset = 0;
            do
            {
                int chunk = Math.Min(PacketSize - 8, body.Length - offset);
                bool last = offset + chunk == body.Length;
                var packet = new byte[chunk + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)(packet.Length >> 8);
                packet[3] = (byte)packet.Length;
                packet[6] = id++;
                Buffer.BlockCopy(body, offset, packet, 8, chunk);
                stream.Write(packet, 0, packet.Length);
                offset += chunk;
            } while (offset < body.Length);
            stream.Flush();
        }

        static byte[] PreLoginResponse()
        {
            // token, then the option's data: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
            var options = new[]
            {
                Tuple.Create((byte)0, new byte[] { 10, 0, 0, 0, 0, 0 }),
                Tuple.Create((byte)1, new byte[] { 0x02 }),
                Tuple.Create((byte)2, new byte[] { 0x00 }),
                Tuple.Create((byte)3, new byte[4]),
                Tuple.Create((byte)4, new byte[] { 0x00 })
            };
            var table = new MemoryStream();
            var values = new MemoryStream();
            int offset = options.Length * 5 + 1;
            foreach (var o in options)
            {
                table.WriteByte(o.Item1);
                WriteUInt16BigEndian(table, offset + (int)values.Length);
                WriteUInt16BigEndian(table, o.Item2.Length);
                values.Write(o.Item2, 0, o.Item2.Length);
            }
            table.WriteByte(0xFF);
            values.WriteTo(table);
            return table.ToArray();
        }

        static byte[] LoginResponse()
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            const string program = "SqlServerStandIn";
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            WriteBVarChar(w, program);
            w.Write(new byte[] { 10, 0, 0, 0 });
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + 2 * (1 + 8)));
            w.Write((byte)4);
            // Both the old and the new packet size are reported as the fixed 4096, whatever the
            // login asked for; SQL Server instead takes up the size the client requests.
            WriteBVarChar(w, PacketSize.ToString());
            WriteBVarChar(w, PacketSize.ToString());
            w.Write(Done(0, 0, 0));
            return m.ToArray();
        }

        byte[] Results()
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            for (int t = 0; t < data.Tables.Count; t++)
            {
                var table = data.Tables[t];
                w.Write((byte)0x81);
                w.Write((ushort)table.Columns.Count);
                foreach (DataColumn column in table.Columns)
                {
                    w.Write((uint)0);
                    // Every column is marked nullable whatever its AllowDBNull, and strings always
                    // go out as nvarchar(max) with one fixed collation; SQL Server reports each
                    // column's declared nullability, type and collation.
                    w.Write((ushort)0x0001);
                    WriteTypeInfo(w, column.DataType);
                    WriteBVarChar(w, column.ColumnName);
                }
                foreach (DataRow row in table.Rows)
                {
                    w.Write((byte)0xD1);
                    foreach (DataColumn column in table.Columns)
                        WriteValue(w, column.DataType, row[column]);
                }
                bool more = t < data.Tables.Count - 1;
                // Each table ends with a plain DONE token; SQL Server answers a procedure call
                // with DONEINPROC and DONEPROC tokens and a return status, which this stub never
                // sends.
                w.Write(Done((ushort)(more ? 0x0011 : 0x0010), 0xC1, (ulong)table.Rows.Count));
            }
            return m.ToArray();
        }

        static byte[] Done(ushort status, ushort command, ulong count)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(command);
            w.Write(count);
            return m.ToArray();
        }

        static void WriteTypeInfo(BinaryWriter w, Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: w.Write((byte)0x26); w.Write((byte)1); break;
                case TypeCode.Int16: w.Write((byte)0x26); w.Write((byte)2); break;
                case TypeCode.Int32: w.Write((byte)0x26); w.Write((byte)4); break;
                case TypeCode.Double: w.Write((byte)0x6D); w.Write((byte)8); break;
                case TypeCode.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                case TypeCode.String:
                    w.Write((byte)0xE7);
                    w.Write((ushort)0xFFFF);
                    w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });
                    break;
                default:
                    throw new NotSupportedException("Column type not served: " + type.Name);
            }
        }

        static void WriteValue(BinaryWriter w, Type type, object value)
        {
            bool isNull = value == null || value == DBNull.Value;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String:
                    if (isNull)
                    {
                        w.Write(ulong.MaxValue);
                        return;
                    }
                    var bytes = Encoding.Unicode.GetBytes((string)value);
                    w.Write((ulong)bytes.Length);
                    if (bytes.Length > 0)
                    {
                        w.Write((uint)bytes.Length);
                        w.Write(bytes);
                    }
                    w.Write((uint)0);
                    return;
            }
            if (isNull)
            {
                w.Write((byte)0);
                return;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: w.Write((byte)1); w.Write((byte)value); break;
                case TypeCode.Int16: w.Write((byte)2); w.Write((short)value); break;
                case TypeCode.Int32: w.Write((byte)4); w.Write((int)value); break;
                case TypeCode.Double: w.Write((byte)8); w.Write((double)value); break;
                case TypeCode.DateTime:
                    var time = (DateTime)value;
                    w.Write((byte)8);
                    w.Write((int)(time.Date - SqlEpoch).TotalDays);
                    w.Write((uint)Math.Round(time.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond));
                    break;
            }
        }

        static void WriteBVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        static void WriteUInt16BigEndian(Stream s, int value)
        {
            s.WriteByte((byte)(value >> 8));
            s.WriteByte((byte)value);
        }
    }
}
