/*
 * Drives serialModule against a socat pseudo-terminal pair, with the test writing and reading the
 * far end as the device would. Receive writes bytes, waits until the module's port holds them,
 * then fires the data-received event through reflection. Packets can therefore be checked right
 * after each call. The tests cover opening, reopening with a new baud rate, closing, framing of
 * packets on carriage returns, callback registration order and discarding unread input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;
using ZaltaDor.Modules;

namespace ZaltaDor.Tests
{
    /// <summary>
    /// Each test gets its own socat pseudo-terminal pair: Port is the end the module opens, Far the
    /// end that plays the Arduino. The port opens only with stubs/device/ptyioctl.so preloaded.
    /// </summary>
    public class SerialModuleTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test keeps the two pty symlinks of parallel or repeated runs apart.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "zaltador-serial-" + Guid.NewGuid().ToString("N"));
        readonly Process socat;
        readonly serialModule module = new serialModule();
        readonly List<string> packets = new List<string>();

        string Port => Path.Combine(folder, "ttyZaltaDor");
        string Far => Path.Combine(folder, "arduino");

        /// <summary>OpenPort stops before Open on Mono unless the threshold setter is patched.</summary>
        static SerialModuleTests()
        {
            // Runs once for the class, before any instance opens a port.
            MonoSerialThreshold.Apply();
        }

        public SerialModuleTests()
        {
            Directory.CreateDirectory(folder);
            // raw and echo=0 pass bytes unchanged and never echo them back. Without that, data
            // written at one end could reappear as received data.
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Port} pty,raw,echo=0,link={Far}") { UseShellExecute = false });
            // Waits up to 100 × 50 ms = 5 s for socat to create both links. Tests proceed after
            // that even if the links are missing.
            for (int i = 0; i < 100 && !(File.Exists(Port) && File.Exists(Far)); i++)
                Thread.Sleep(50);
        }

        public void Dispose()
        {
            // The port is closed before socat is killed, so the module does not hold a pty whose
            // other side has vanished. The folder is deleted last.
            module.ClosePort();
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(folder, true);
        }

        SerialPort ModulePort()
        {
            // Reads the private _serialPort field, which lets tests check BaudRate and BytesToRead
            // and raise the event on the very port the module holds.
            return (SerialPort)typeof(serialModule).GetField("_serialPort", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(module);
        }

        /// <summary>Writes text at the Arduino's end, waits until the port has it, then raises
        /// DataReceived the way the framework does (Mono never raises it by itself).</summary>
        void Receive(string text)
        {
            WriteAtFar(text);
            RaiseDataReceived();
        }

        /// <summary>Writes text at the Arduino's end and waits until the port has it.</summary>
        void WriteAtFar(string text)
        {
            using (var far = new FileStream(Far, FileMode.Open, FileAccess.Write))
                far.Write(Encoding.ASCII.GetBytes(text), 0, text.Length);
            // Polls for up to 100 × 20 ms = 2 s until the module's port reports all bytes
            // readable. Without this wait the event could fire before the data arrived.
            for (int i = 0; i < 100 && ModulePort().BytesToRead < text.Length; i++)
                Thread.Sleep(20);
        }

        void RaiseDataReceived()
        {
            // The event args have no public constructor, so one is built through the non-public
            // constructor with SerialData.Chars. OnDataReceived is then invoked directly on the
            // test thread.
            var args = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null);
            typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null).Invoke(ModulePort(), new[] { args });
        }

        string ReadAtFar(int count)
        {
            var buffer = new byte[count];
            using (var far = new FileStream(Far, FileMode.Open, FileAccess.Read))
            {
                var read = 0;
                var reading = far.ReadAsync(buffer, 0, count);
                // Each read waits at most 3 s and the loop stops on a timeout or on zero bytes. A
                // short answer then fails the comparison instead of hanging the test.
                while (read < count && reading.Wait(3000) && reading.Result > 0)
                {
                    read += reading.Result;
                    if (read < count)
                        reading = far.ReadAsync(buffer, read, count - read);
                }
                return Encoding.ASCII.GetString(buffer, 0, read);
            }
        }

        [Fact]
        public void AvailablePortsAreAList()
        {
            Assert.NotNull(module.GetAvailablePorts());
        }

        [Fact]
        public void MissingPortStaysDisconnected()
        {
            module.OpenPort(Path.Combine(folder, "missing"), 9600);

            Assert.False(module.isConnected());
            Assert.Equal("", module.currentPort());
            // WriteData while disconnected must return without throwing.
            module.WriteData("S");
        }

        [Fact]
        public void ConnectsWritesReopensAndCloses()
        {
            module.OpenPort(Port, 9600);
            Assert.True(module.isConnected());
            Assert.Equal(Port, module.currentPort());

            module.WriteData("START\n");
            Assert.Equal("START\n", ReadAtFar(6));

            // Opening again while already open must leave the port connected at the new baud rate.
            module.OpenPort(Port, 115200);
            Assert.True(module.isConnected());
            Assert.Equal(115200, ModulePort().BaudRate);

            module.ClosePort();
            Assert.False(module.isConnected());
            Assert.Equal("", module.currentPort());
        }

        [Fact]
        public void ChunksGatherIntoOnePacketEndingInCarriageReturn()
        {
            module.RegisterDataReceivedCallback(packets.Add);
            module.OpenPort(Port, 9600);

            // A chunk without a carriage return is held, so no packet is delivered yet.
            Receive("12.5,3.");
            Assert.Empty(packets);
            Receive("4\r");
            Assert.Equal(new[] { "12.5,3.4\r" }, packets);
            Receive("7,1\r");
            Assert.Equal(new[] { "12.5,3.4\r", "7,1\r" }, packets);
            // A line feed after the carriage return never appears in a packet. "8,2\r\n9," yields
            // "8,2\r", and the rest joins "3\r\n" to give "9,3\r".
            Receive("8,2\r\n9,");
            Receive("3\r\n");
            Assert.Equal(new[] { "12.5,3.4\r", "7,1\r", "8,2\r", "9,3\r" }, packets);
        }

        [Fact]
        public void PacketWithoutCallbackIsDropped()
        {
            module.OpenPort(Port, 9600);
            Receive("5,5\r");
            module.RegisterDataReceivedCallback(packets.Add);
            Receive("6,6\r");

            // A packet that arrives before a callback is registered is not delivered later.
            Assert.Equal(new[] { "6,6\r" }, packets);
        }

        [Fact]
        public void DiscardInBufferDropsUnreadBytes()
        {
            module.RegisterDataReceivedCallback(packets.Add);
            module.OpenPort(Port, 9600);
            WriteAtFar("9,9\r");

            // WriteAtFar has already waited until these bytes were readable, so the discard
            // removes bytes the port really held.
            module.DiscardInBuffer();
            Receive("1,1\r");

            Assert.Equal(new[] { "1,1\r" }, packets);
        }
    }
}
