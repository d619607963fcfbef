using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Linq.Expressions;

namespace ZaltaDor.Modules
{
    public class serialModule
    {
        /*
         * SerialPort to the Arduino that is controlled via the local USB port  
         * */
        private SerialPort _serialPort;

        /*
         * This action is called whenever data is received from the serial port
         * */
        private Action<string> _dataReceivedCallback;

        /*
         * This stores the data stream being sent from the Arduino
         * */
        private string data;

        public serialModule()
        {
            _serialPort = new SerialPort();
            _serialPort.DataReceived += new SerialDataReceivedEventHandler(SerialPort_DataReceived);
            data = "";
        }
        /// <summary>
        /// Opens a serial port on a specified port with a specified baud-rate (which needs to match to the
        /// settings on the device/Arduino...)
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        public void OpenPort(string portName, int baudRate)
        {
            // Line settings are applied only while the port is closed, so an already open port is
            // closed first and reopened with the new settings.
            if (_serialPort.IsOpen)
                _serialPort.Close();
            _serialPort.PortName = portName;
            _serialPort.BaudRate = baudRate;
            _serialPort.Parity = Parity.None;
            _serialPort.DataBits = 8;
            _serialPort.StopBits = StopBits.One;
            // A threshold of 1 raises the event for every arrival of bytes, so chunks may be as
            // small as a single character.
            _serialPort.ReceivedBytesThreshold = 1;
            try
            {
                // A failed open (port busy or missing) is swallowed, so callers must check
                // isConnected afterwards to know whether it worked.
                _serialPort.Open();
            }
            catch (Exception) 
            { 
            }
        }

        /// <summary>
        /// Returns names of available ports for populating the combobox
        /// </summary>
        public string[] GetAvailablePorts()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Closes the serial port if it is open
        /// </summary>
        public void ClosePort()
        {
            if (_serialPort.IsOpen) _serialPort.Close();
        }

        /// <summary>
        /// Clears any pending incoming serial data from the device
        /// </summary>
        public void DiscardInBuffer()
        {
            if (_serialPort.IsOpen)
            {
                _serialPort.DiscardInBuffer();
            }
        }

        /// <summary>
        /// Returns the current serial port - used to update the label on the GUI designed to let the user know 
        /// which port the app is connected through
        /// </summary>
        public string currentPort()
        {
            if (_serialPort.IsOpen)
            {
                return _serialPort.PortName;
            }
            else
                return "";
        }

        /// <summary>
        /// Returns a true or false value based upon whether the serial connection is open or closed
        /// Used to change states of the app
        /// </summary>
        public bool isConnected()
        {
            return _serialPort.IsOpen;
        }

        /// <summary>
        /// If the port is open, the app is allowed to write to the device - this is primary is the method used upon the
        /// recording panel or operational panel to communicate events such as recording or starting recording sessions
        /// </summary>
        public void WriteData(string data)
        {
            if (_serialPort.IsOpen)
                _serialPort.Write(data);
        }
        //Initialise and setup the data received callback
        public void RegisterDataReceivedCallback(Action<string> callback)
        {
            _dataReceivedCallback = callback;
        }


        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread, so a handler that touches form controls
        /// has to marshal the call itself.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            //Acquire the stream of data sent
            string chunk = _serialPort.ReadExisting();
            data = data + chunk; //Append input string data to larger string

            //Each carriage return ends a packet, wherever it stands in the gathered text
            int end;
            while ((end = data.IndexOf('\r')) >= 0)
            {
                /*
                 * Debug console print code used to verify packets are not being dropped and that 
                 * the packets are being fully recognised / parsed
                 * */
                Console.Write("Data Coming:");
                Console.WriteLine(data);

                // The handler receives one packet, including its carriage return but not the line
                // feed of a "\r\n" ending; the text after it stays for the next packet.
                string packet = data.Substring(0, end + 1).TrimStart('\n');

                // With no handler registered the packet is still dropped, because it is taken off
                // the buffer regardless.
                _dataReceivedCallback?.Invoke(packet); //Pass data string back to main form
                data = data.Substring(end + 1); //Keep what follows the packet in this instance
            }
           
        }
    }
}
