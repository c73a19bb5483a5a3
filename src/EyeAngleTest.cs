/*
 * Turns the object by angles received over TCP. A background thread accepts clients on port 8888
 * on any interface and reads one message from each. It decodes two ints as tenths of a degree and
 * stores `fixAngles` as `angles` plus that offset. Update copies `fixAngles` to the transform
 * every frame, so the field is written by the server thread and read on the main thread.
 */
using UnityEngine;
using System.Threading;
using System.Net.Sockets;

public class EyeAngleTest : MonoBehaviour
{
    Thread serverThread;
    TcpListener tcpListener;
    /// <summary>
    /// Checked by the accept loop; cleared in OnDestroy.
    /// </summary>
    bool runnig;

    Vector3 angles,  fixAngles;
    void Start()
    {
        runnig = true;
        tcpListener = new TcpListener(System.Net.IPAddress.Any, 8888);
        tcpListener.Start();
        serverThread = new Thread(new ThreadStart(ServerProc));
        serverThread.IsBackground = true;
        serverThread.Start();
        print("start server..............\n");
    }

    void Update()
    {
        transform.eulerAngles = fixAngles;
    }

    void OnDestroy()
    {
        runnig = false;
        tcpListener.Stop();    // Thread.Abort is not supported on .NET: stopping the listener ends the accept loop
        angles = this.transform.eulerAngles;
    }

    public void ServerProc()
    {
        while (runnig)
        {
            TcpClient tcpClient;
            try
            {
                tcpClient = tcpListener.AcceptTcpClient();
            }
            catch (SocketException)
            {
                return;
            }
            print("new client received.");
            NetworkStream stream = tcpClient.GetStream();
            if (stream.CanRead)
            {
                byte[] myReadBuffer = new byte[1024];
                stream.Read(myReadBuffer, 0, myReadBuffer.Length);
                // BitConverter reads the first 4 and next 4 bytes in machine byte order. A yaw of
                // 125 adds 12.5 degrees.
                int yawTenths = System.BitConverter.ToInt32(myReadBuffer, 0);
                int pitchTenths = System.BitConverter.ToInt32(myReadBuffer, 4);
                // Rebuilt from `angles` each time, so a new message replaces the previous offset
                // rather than adding to it.
                fixAngles = angles;
                fixAngles.y += yawTenths / 10.0f;
                fixAngles.x += pitchTenths / 10.0f;
                print("angle " + fixAngles.x + "   " + fixAngles.y );
            }
        }
    }
}
