using UnityEngine;
using System.Threading;
using System.Net.Sockets;

public class EyeAngleTest : MonoBehaviour
{
    Thread serverThread;
    bool runnig;

    Vector3 angles,  fixAngles;
    void Start()
    {
        runnig = true;
        serverThread = new Thread(new ThreadStart(ServerProc));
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
        serverThread.Abort();
        angles = this.transform.eulerAngles;
    }

    public void ServerProc()
    {
        TcpListener tcpListener = new TcpListener(8888);
        tcpListener.Start();
        while (runnig)
        {
            TcpClient tcpClient = tcpListener.AcceptTcpClient();
            print("new client received.");
            NetworkStream stream = tcpClient.GetStream();
            if (stream.CanRead)
            {
                byte[] myReadBuffer = new byte[1024];
                stream.Read(myReadBuffer, 0, myReadBuffer.Length);
                int i = System.BitConverter.ToInt32(myReadBuffer, 0);
                int j = System.BitConverter.ToInt32(myReadBuffer, 4);
                fixAngles = angles;
                fixAngles.y += i / 10.0f;
                fixAngles.x += j / 10.0f;
                print("angle " + fixAngles.x + "   " + fixAngles.y );
            }
        }
    }
}
