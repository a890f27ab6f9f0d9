/*
 * Carries framed binary messages over TCP, either as an outbound connection started on a
 * background thread or as connections accepted by a static listener. Each connection chains
 * asynchronous reads, reassembles frames made of a 2-byte type header and a 4-byte total length,
 * and appends each complete frame to its own locked queue. On the main thread,
 * C_102_SocketMessageHandle walks the static o_TcpConnectList and drains each queue into
 * d_TcpMessageHandleEvent. It then calls S_MainThread_ConnectStateRefresh, which turns state
 * changes written by worker threads into a single result callback. Sending writes synchronously on
 * the caller's thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Net.Sockets;
using CS_Module.Socket;
using System.Text;
using CS_Util;
namespace CS_Module.Socket
{
	/*****
	 *
	 * 
	 * TCP 二进制数据交互通信
		|数据类型|长度|描述说明|
		|---|---|--------|
		|1byte|unsigned char|协议模块主类型(大类型)|
		|1byte|unsigned char|协议消息子类型(小类型)|
		|4byte|int|数据长度(转化成小端物理排序的byte[4]数组)|
		|byte[]|byte[](可为空)|转化成byte[]类型的utf-8 Json数据|

	******/
	[Serializable]
	public class C_TcpConnectT2L4
	{
		public System.Net.Sockets.TcpClient m_tcp { get { return tcpClient; } }
		System.Net.Sockets.TcpClient tcpClient;
		public class C_Parameter
		{
			public string ip;
			public bool IsIPV6;
			public ushort port;
			/// <summary>
			/// Milliseconds the connecting thread blocks while the connect is pending; nothing
			/// cancels the connect afterwards, so it can still finish later through its callback.
			/// </summary>
			public int waitTimeout=2000;
			
			/// <summary>
			/// Called on the main thread with this connection on success, or with null on failure.
			/// </summary>
			public System.Action<C_TcpConnectT2L4> d_ConnectResultCallBack;
			/// <summary>
			/// Called on the main thread once per received frame; the array holds the whole frame,
			/// including its 6-byte header.
			/// </summary>
			public System.Action<byte[]>d_TcpMessageHandleEvent;
			public C_Parameter(string ip,ushort port,bool IsIPV6)
			{
				this.ip = ip;
				this.port = port;
				this.IsIPV6 = IsIPV6;
			}
		}
		internal C_Parameter parameter;
		/// <summary>
		/// Sized to the client's ReceiveBufferSize and replaced with a fresh array before each new
		/// read.
		/// </summary>
		byte[] receiveBufferSize;
		private Thread o_Thread;
		public string RemoteIp { get; set; }
		public ushort RemotePort { get; set; }
		static Thread o_ListenerThread;
		static System.Net.Sockets.TcpListener o_Listener;
		internal enum E_ConnectState
		{
			e01_wait=1,
			e02_Success=2,
			e03_Fail=3,
		}
		/// <summary>
		/// connectState is written by socket and worker threads; listenerState is the last state
		/// already reported on the main thread, so each change is reported only once.
		/// </summary>
		E_ConnectState connectState;
		E_ConnectState listenerState;
		public string O_WebIp
		{
			get
			{
				if (string.IsNullOrEmpty(parameter.ip))
				{
					try
					{
						parameter.ip = Application.absoluteURL;
						parameter.ip = parameter.ip.Substring(parameter.ip.IndexOf("//") + 2);
						parameter.ip = parameter.ip.Split('/')[0];
					}
					catch
					{
						Debug.LogError("获取网络IP出错");
						parameter.ip = "203.0.113.26";
					}
				}
				return parameter.ip;
			}
		}
		#region//是否支持IPV6
		public static bool OSSupportsIPv4()
		{
			return System.Net.Sockets.Socket.SupportsIPv4;
		}
		public static bool OSSupportsIPv6()
		{
			return System.Net.Sockets.Socket.OSSupportsIPv6;
		}
		#endregion
		#region<开启监听>
		/// <summary>
		/// GetInstance is called first so the main-thread handler exists. Each accepted client gets
		/// its own short thread that only builds the connection, because that constructor starts an
		/// asynchronous read and registers itself.
		/// </summary>
		public static void S_StartupTcpListener(ushort zPort)
		{
			var obj1 = C_102_SocketMessageHandle.GetInstance();
			try
			{
				o_ListenerThread = new Thread(() =>
				{
					try
					{
						o_Listener = new TcpListener(IPAddress.Any, zPort);
						o_Listener.Start();
						while (true)
						{
							// Blocks until a client arrives; S_CloseListener's Stop makes this
							// throw, and the empty catch ends the loop so the thread can be
							// joined.
							System.Net.Sockets.TcpClient tClient = o_Listener.AcceptTcpClient();
							Thread thread = new Thread(() =>
							{
								new C_TcpConnectT2L4(tClient);
							});
							thread.IsBackground = true;
							thread.Start();
						}
					}
					catch (System.Exception)
					{
					}
				});
				o_ListenerThread.IsBackground = true;
				o_ListenerThread.Start();
			}
			catch (Exception e)
			{
				Debug.Log("出错458：" + e.Message);
			}
		}
		public static void S_CloseListener()
		{
			if (o_Listener != null)
			{
				o_Listener.Stop();
				o_ListenerThread.Join();
			}
		}
		#endregion
		/// <summary>
		/// Complete frames waiting for the main thread; both sides lock on this list.
		/// </summary>
		internal List<byte[]> o_TempMessageQueue = new List<byte[]>();
		/// <summary>
		/// True while the next bytes must start a frame header, false while a frame body is being
		/// collected.
		/// </summary>
		bool o_起始开关 = true;
		byte zModuleType, zMsgType;
		#region<被动监听方法>
		/// <summary>
		/// The accepted client is already connected, so this records the remote endpoint, starts
		/// reading and enters the list directly in the success state.
		/// </summary>
		private C_TcpConnectT2L4(TcpClient zObj)
		{
			tcpClient = zObj;
			IPEndPoint temEndPoint = (IPEndPoint)tcpClient.Client.RemoteEndPoint;
			RemoteIp = temEndPoint.Address.ToString();
			RemotePort = (ushort)temEndPoint.Port;
			parameter = new C_Parameter(RemoteIp, RemotePort, temEndPoint.AddressFamily == AddressFamily.InterNetworkV6);
			
			receiveBufferSize = new byte[tcpClient.ReceiveBufferSize];
			tcpClient.GetStream().BeginRead(receiveBufferSize, 0, Convert.ToInt32(tcpClient.ReceiveBufferSize), S_ReceiveMessage, null);
			connectState = E_ConnectState.e02_Success;
			o_TcpConnectList.Add(this);
		}
		#endregion
		#region<主动连接>
		/// <summary>
		/// Runs the connecting constructor on a background thread so its timeout wait does not
		/// block the caller; o_Thread is set only after the constructor returns.
		/// </summary>
		public static void S_BeginConnect(C_Parameter parameter)
		{
			var obj1 = C_102_SocketMessageHandle.GetInstance();
			Thread thread = new Thread(() =>
			{
				var tem = new C_TcpConnectT2L4(parameter);
				tem.o_Thread = Thread.CurrentThread;
			});
			thread.Name = "Tcp 2T4L";//最大显示为16个字符
			thread.IsBackground = true;
			thread.Start();
		}
		/// <summary>
		/// 连接服务器(Tcp 2丁字节头4丁字节头)(字节头)
		/// </summary>
		private C_TcpConnectT2L4(C_Parameter parameter)
		{
			var obj1 = C_102_SocketMessageHandle.GetInstance();
			this.parameter = parameter;
			if (parameter.IsIPV6)
			{
				tcpClient = new TcpClient(AddressFamily.InterNetworkV6);
			}
			else
			{
				tcpClient = new TcpClient(AddressFamily.InterNetwork);
			}

			receiveBufferSize = new byte[tcpClient.ReceiveBufferSize];
			connectState = E_ConnectState.e01_wait;
			// Registered before connecting, in the wait state, so the main thread polls it while
			// the connect is pending.
			o_TcpConnectList.Add(this);
			// If the connect failed, GetStream throws on the unconnected client, and the catch
			// closes it and marks failure.
			IAsyncResult result1 = tcpClient.BeginConnect(parameter.ip, parameter.port, asyncResult2 =>
			{
				try
				{
					receiveBufferSize = new byte[tcpClient.ReceiveBufferSize];
					tcpClient.GetStream().BeginRead(receiveBufferSize, 0, Convert.ToInt32(tcpClient.ReceiveBufferSize), S_ReceiveMessage, null);
					IPEndPoint temEndPoint = (IPEndPoint)tcpClient.Client.RemoteEndPoint;
					RemoteIp = temEndPoint.Address.ToString();
					RemotePort = (ushort)temEndPoint.Port;
					connectState = E_ConnectState.e02_Success;
				}
				catch
				{
					S_Close();
					connectState = E_ConnectState.e03_Fail;
				}
			}, null);
			result1.AsyncWaitHandle.WaitOne(parameter.waitTimeout, false);
		}
		/// <summary>
		/// In wait it reports nothing. In success it checks that the socket is still connected, and
		/// otherwise switches to failure for the next call. In failure it calls back with null once
		/// and drops this connection from the shared list.
		/// </summary>
		internal void S_MainThread_ConnectStateRefresh()
		{
			switch (connectState)
			{
				case E_ConnectState.e01_wait:
					{
						if (listenerState != E_ConnectState.e01_wait)
						{
							listenerState = E_ConnectState.e01_wait;
						}
						return;
					}

				case E_ConnectState.e02_Success:
					{
						if (!tcpClient.Connected)
						{
							connectState = E_ConnectState.e03_Fail;
							return;
						}
						if (listenerState != E_ConnectState.e02_Success)
						{
							listenerState = E_ConnectState.e02_Success;
							if (parameter.d_ConnectResultCallBack != null)
							{
								parameter.d_ConnectResultCallBack(this);
							}
							return;
						}
					}
					break;

				case E_ConnectState.e03_Fail:
					{
						if (listenerState != E_ConnectState.e03_Fail)
						{
							listenerState = E_ConnectState.e03_Fail;
							if (parameter.d_ConnectResultCallBack != null)
							{
								parameter.d_ConnectResultCallBack(null);
							}
							o_TcpConnectList.Remove(this);

						}
						break;
					}
			}
		}
		#endregion
		#region<接收数据>
		/// <summary>
		/// Runs on a thread-pool thread once a read completes. Any exception closes the client,
		/// which the next main-thread refresh sees as a disconnect.
		/// </summary>
		public void S_ReceiveMessage(IAsyncResult ar)
		{
			int readNum;
			try
			{
				lock (tcpClient.GetStream())
				{
					readNum = tcpClient.GetStream().EndRead(ar);
				}
				// Zero bytes means the peer closed the stream.
				if (readNum < 1)
				{
					tcpClient.Close();
				}
				else
				{
					// A framing error is dropped so that reading continues with the next chunk.
					try
					{
						S_分包(receiveBufferSize.S_Intercept(0, readNum));
					}
					catch (System.Exception )
					{
					}
					receiveBufferSize = new byte[tcpClient.ReceiveBufferSize];
					lock (tcpClient.GetStream())
					{
						// Only one read is outstanding at a time; each completion starts the next.
						tcpClient.GetStream().BeginRead(receiveBufferSize, 0, Convert.ToInt32(tcpClient.ReceiveBufferSize), S_ReceiveMessage, null);
					}
				}

			}
			catch (System.Exception )
			{
				tcpClient.Close();
			}
		}
		#endregion
		#region<发送字符串信息>
		/// <summary>
		/// This overload packs both type bytes with BitConverter in machine byte order; on
		/// little-endian machines, moduleType 1 with msgType 2 corresponds to 513 (0x0201).
		/// </summary>
		public bool S_SendMessage(ushort msgType, string msg)
		{
			byte[] data = S_MessageSerialize(msgType, msg);
			return S_SendMessage(data);
		}
		public bool S_SendMessage(byte moduleType, byte msgType, string msg)
		{
			byte[] data = S_MessageSerialize(moduleType, msgType, msg);
			return S_SendMessage(data);
		}
		public bool S_SendMessage(byte moduleType, byte msgType, byte[] bytes)
		{
			byte[] data = S_MessageSerialize(moduleType, msgType, bytes);
			return S_SendMessage(data);
		}
		#endregion
		#region<序列化消息>
		/// <summary>
		/// 序列化消息
		/// </summary>
		public static byte[] S_MessageSerialize(byte moduleType, byte msgType, string msg)
		{
			if (string.IsNullOrEmpty(msg)) { return null; }
			// Caps characters, not bytes, so multi-byte UTF-8 text can still give more than 3000
			// payload bytes.
			if (msg.Length > 3000)
			{
				msg = msg.Substring(0, 3000);
			}
			try
			{
				var tempBytes = Encoding.UTF8.GetBytes(msg);
				return S_MessageSerialize(moduleType, msgType, tempBytes);
			}
			catch
			{
				return null;
			}
		}
		public static byte[] S_MessageSerialize(byte moduleType, byte msgType, byte[] bytes)
		{
			if (bytes == null)
			{
				return null;
			}
			byte[] head = new byte[2];
			head[0] = moduleType;
			head[1] = msgType;
			// The length field counts the whole frame, header included, so a 10-byte payload is
			// stored as 16.
			byte[] lengthByte = (6 + bytes.Length).S_10进制到256进制(4);
			byte[] data1 = head.S_Add(lengthByte);
			return data1.S_Add(bytes);
		}
		public static byte[] S_MessageSerialize(ushort msgType, string msg)
		{
			if (string.IsNullOrEmpty(msg)) { return null; }
			try
			{
				var tempBytes = Encoding.UTF8.GetBytes(msg);
				return S_MessageSerialize(msgType, tempBytes);
			}
			catch
			{

				return null;
			}
		}
		public static byte[] S_MessageSerialize(ushort msgType, byte[] bytes)
		{
			if (bytes == null)
			{
				return null;
			}
			var zztemByte = BitConverter.GetBytes(msgType);
			var zztemByte2 = (6 + bytes.Length).S_10进制到256进制(4);
			byte[] data = zztemByte.S_Add(zztemByte2);
			return data.S_Add(bytes);
		}
		#endregion
		#region<发送字节流消息>
		/// <summary>
		/// If the client is disconnected, it is marked failed so the next main-thread refresh
		/// reports it and removes it from the list.
		/// </summary>
		public bool S_SendMessage(byte[] bytes)
		{
			if (bytes == null)
			{
				return false;
			}
			if (!tcpClient.Connected)
			{
				connectState = E_ConnectState.e03_Fail;
				return false;
			}
			NetworkStream stream = tcpClient.GetStream();
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
			return true;
		}
		#endregion


		/// <summary>
		/// 关闭连接
		/// </summary>
		public void S_Close()
		{
			if (tcpClient != null)
			{
				if (tcpClient.Client != null)
				{
					tcpClient.Client.Close();
				}
				tcpClient.Close();
			}
			// Waits for the connecting thread, if one was recorded, to end.
			if (o_Thread != null)
			{
				o_Thread.Join();
			}
			o_开始接收循环 = false;
		}




		#region<分包>
		/// <summary>
		/// o_长数据 is the frame being assembled, o_数据累加长度 counts its filled bytes, and o_消息长度 is the
		/// total frame length from the header.
		/// </summary>
		byte[] o_长数据;
		int o_数据累加长度;
		int o_消息长度;
		/// <summary>
		/// Doubles where possible but never grows past o_消息长度; with a 1000-byte frame, a 300-byte
		/// buffer that needs 450 grows to min(1000, max(450, 600)) = 600.
		/// </summary>
		private void S_扩展长数据(int z所需长度)
		{
			if (o_长数据.Length < z所需长度)
			{
				int temLength = Math.Min(o_消息长度, Math.Max(z所需长度, o_长数据.Length * 2));
				Array.Resize(ref o_长数据, temLength);
			}
		}
		/// <summary>
		/// Holds fewer than 6 leading header bytes until more data arrives.
		/// </summary>
		byte[] o_半头;
		/// <summary>
		/// Recurses on leftovers: for a 16-byte chunk whose header says 10, one 10-byte frame is
		/// queued and the remaining 6 bytes are parsed as the next header.
		/// </summary>
		private void S_分包(byte[] z新数据)
		{
			if (o_起始开关)
			{
				if (o_半头 != null) { z新数据 = o_半头.S_Add(z新数据); o_半头 = null; }
				if (z新数据.Length < 6) { o_半头 = z新数据; return; }
				try
				{
					zModuleType = z新数据[0];
					zMsgType = z新数据[1];
					o_消息长度 = z新数据.S_Intercept(2, 4).S_256进制到10进制();
				}
				catch (Exception)
				{
				}
				// A length smaller than the header cannot describe a frame, so the connection is
				// closed.
				if (o_消息长度 < 6)
				{
					tcpClient.Close();
					return;
				}
				// The header is not stripped, because the same chunk is fed again in body mode; a
				// new array per frame keeps frames already queued from being overwritten.
				o_长数据 = new byte[Math.Min(o_消息长度, z新数据.Length)];
				o_起始开关 = false;
				o_数据累加长度 = 0;
				S_分包(z新数据);
			}
			else
			{
				// This chunk completes the frame: only the missing bytes are copied, and the rest
				// begins the next frame.
				if (o_数据累加长度 + z新数据.Length >= o_消息长度)
				{
					S_扩展长数据(o_消息长度);
					Array.Copy(z新数据, 0, o_长数据, o_数据累加长度, o_消息长度 - o_数据累加长度);
					try
					{
						lock (o_TempMessageQueue)
						{
							o_TempMessageQueue.Add(o_长数据);
						}
					}
					catch (Exception)
					{
					}

					//递归的基础____________
					byte[] temBytes = new byte[z新数据.Length - (o_消息长度 - o_数据累加长度)];
					o_起始开关 = true;
					o_数据累加长度 = temBytes.Length;

					if (temBytes.Length > 0)
					{
						Array.Copy(z新数据, z新数据.Length - temBytes.Length, temBytes, 0, temBytes.Length);
						S_分包(temBytes);
					}

				}
				else
				{
					// The frame is still incomplete, so the whole chunk is appended.
					S_扩展长数据(o_数据累加长度 + z新数据.Length);
					Array.Copy(z新数据, 0, o_长数据, o_数据累加长度, z新数据.Length);
					o_数据累加长度 = o_数据累加长度 + z新数据.Length;
				}
			}
		}




		#region<被废弃的>

		[Obsolete("过时")]
		internal bool o_开始接收循环;
		/// <summary>
		/// Every live connection; entries are added from worker threads and iterated and pruned on
		/// the main thread.
		/// </summary>
		internal static List<C_TcpConnectT2L4> o_TcpConnectList = new List<C_TcpConnectT2L4>();

		/// <summary>
		/// 连接服务器(Tcp 2丁字节头4丁字节头)(字节头)
		/// </summary>
		[Obsolete("过时")]
		private C_TcpConnectT2L4(string zIP, ushort z端口)
		{
			parameter.ip = zIP;
			parameter.port = z端口;
			o_开始接收循环 = true;
			tcpClient = new TcpClient();
			receiveBufferSize = new byte[tcpClient.ReceiveBufferSize];
			AsyncCallback asy = new AsyncCallback(S_接收消息2);
			IAsyncResult result1 = tcpClient.BeginConnect(zIP, z端口, asy, null);
			tcpClient.EndConnect(result1);
			o_TcpConnectList.Add(this);
			Debug.LogError("链接成功___" + zIP);
		}

		[Obsolete("过时")]
		private void S_接收消息2(IAsyncResult ar)
		{
			int nCount = 0;

			do
			{

				try
				{
					if (tcpClient.Client == null)
					{
						Debug.LogError("o_通信对象.Client == null____");
						break;
					}
					nCount = tcpClient.Client.Receive(receiveBufferSize);
					if (nCount > 2)
					{
						try
						{
							byte[] temBytes = new byte[nCount];
							Array.Copy(receiveBufferSize, 0, temBytes, 0, nCount);
							S_分包(temBytes);
						}
						catch (Exception e)
						{
							Console.WriteLine("消息处理出错_______dddddddddddddd__" + e.Message + "___" + e.StackTrace);
						}
					}
					else
					{
						o_开始接收循环 = false;
						Debug.LogError("消息长度<2_______");
					}
				}
				catch (Exception e)
				{
					o_开始接收循环 = false;
					Debug.LogError("断开链接___" + e.Message + "___" + e.StackTrace);
				}

			} while (nCount > 0 && o_开始接收循环);
		}
		#endregion
		#endregion
	}
}
