using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Notation
{
    /// <summary>
    /// Keeps one running instance of the program. The first instance listens on a loopback port;
    /// a connection to it asks it to show its main window. Named mutexes and window messages are
    /// not shared between processes under Mono, a loopback socket is.
    /// </summary>
    static class SingleInstance
    {
        private const int Port = 47219;
        private static TcpListener listener;

        /// <summary>
        /// Raised on the listener's thread when another launch asks for the main window.
        /// </summary>
        public static event EventHandler ShowRequested;

        /// <summary>
        /// True for the first running instance, false while another one runs.
        /// </summary>
        public static bool Start()
        {
            TcpListener newListener = new TcpListener(IPAddress.Loopback, Port);
            try
            {
                newListener.Start();
            }
            catch (SocketException)
            {
                return false;
            }
            listener = newListener;
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start(newListener);
            return true;
        }

        public static void ShowFirstInstance()
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, Port);
            }
        }

        public static void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
        }

        private static void Listen(object state)
        {
            TcpListener owner = (TcpListener)state;
            while (true)
            {
                try
                {
                    owner.AcceptTcpClient().Close();
                }
                catch (Exception)
                {
                    // Stop closed the listener.
                    return;
                }
                EventHandler handler = ShowRequested;
                if (handler != null)
                {
                    handler(null, EventArgs.Empty);
                }
            }
        }
    }
}
