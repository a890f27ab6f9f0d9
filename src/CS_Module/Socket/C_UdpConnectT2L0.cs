/*
 * Receives and sends UDP datagrams on one bound port. The constructor tries ports upward from the
 * requested one until a bind succeeds, then starts a background thread. That thread appends each
 * datagram and its sender to two static lists, under a lock on the first list, keeping their
 * indices paired. C_102_SocketMessageHandle drains both lists on the main thread into
 * d_UdpMessageHandleEvent. Outgoing messages are a 2-byte type header plus the payload, with no
 * length field, since each datagram is one message.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.UI;
using System.Text;
using System.Threading;
using System;
using System.Net;
using CS_Module.Socket;
using CS_Util;

namespace CS_Module.Socket
{
	public class C_UdpConnectT2L0
	{
		public static C_UdpConnectT2L0 instance;

		public UdpClient o_udp;
		public static System.Action<byte[], IPEndPoint> d_UdpMessageHandleEvent;
		/// <summary>
		/// 开始监听并接受消息--必须调用 只调用一次
		/// </summary>
		public C_UdpConnectT2L0(ushort listenerPort)
		{
			var obj1 = C_102_SocketMessageHandle.GetInstance();
			instance = this;
			// A busy port makes UdpClient throw, so the port is incremented and retried: if 9000
			// is taken it tries 9001, and so on.
			while (true)
			{
				try
				{
					o_udp = new UdpClient(listenerPort);
					Debug.LogFormat("udp监听端口__{0}".S_SetLogColor("00ff88"), listenerPort);
				}
				catch
				{
					listenerPort++;
					Debug.LogWarningFormat("端口__{0}_被占用，端口++", listenerPort);
					continue;
				}
				break;
			}
			isReceiveMsg = true;
			receiveThread = new Thread(() =>
			{
				IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0); //端口号为0，表示任意        
				while (isReceiveMsg)
				{
					byte[] recvMessage;
					try { recvMessage = o_udp.Receive(ref remote); }
					catch (Exception) { break; } //S_CloseListener 关闭 o_udp
					// A datagram that arrives after the flag was cleared is dropped.
					if (!isReceiveMsg) { break; }
					lock (o_TempMessageQueue)
					{
						o_TempMessageQueue.Add(recvMessage);
						o_TempMessageQueueAddress.Add(remote);
					}
				}
			});
			receiveThread.IsBackground = true;
			receiveThread.Start();
		}
		#region<发送字符串信息>
		public void S_SendMessage(byte moduleType, byte msgType, string msg, string ipAddress)
		{
			// Expects host:port text; the part after the first ':' is parsed as the port.
			string[] temString = ipAddress.Split(':');
			S_SendMessage(moduleType, msgType, msg, temString[0], int.Parse(temString[1]));
		}
		public void S_SendMessage(byte moduleType, byte msgType, string msg, string ip, int port)
		{
			IPEndPoint SendAdress = new IPEndPoint(IPAddress.Parse(ip), port);
			S_SendMessage(moduleType, msgType, msg, SendAdress);
		}
		public void S_SendMessage(byte moduleType, byte msgType, string msg, IPEndPoint ipAddress)
		{
			if (string.IsNullOrEmpty(msg)) { return; }
			byte[] head = new byte[] { moduleType, msgType };
			byte[] data2 = System.Text.Encoding.UTF8.GetBytes(msg);

			byte[] data = head.S_Add(data2);
			S_SendMessage(data, ipAddress);
		}
		public void S_SendMessage(byte moduleType, byte msgType, byte[] bytes, IPEndPoint ipAddress)
		{
			if (bytes == null)
			{
				return;
			}
			var data =new byte[] { moduleType, msgType}.S_Add(bytes);
			S_SendMessage(data, ipAddress);
		}
		
		void S_SendMessage(byte[] data, IPEndPoint ipAddress)
		{
			if (data == null) { return; }
			try
			{
				o_udp.Send(data, data.Length, ipAddress);
			}
			catch (Exception e)
			{
				Debug.LogError("Udp发送出错256:" + e.Message);
			}
		}
		#endregion

		bool isReceiveMsg;//是否继续接收消息
		Thread receiveThread;
		/// <summary>
		/// 关闭监听 再次调用：[开始监听并接受消息]有效
		/// </summary>
		public void S_CloseListener()
		{
			if (o_udp != null)
			{
				isReceiveMsg = false;
				o_udp.Close();
				// Waits until the receive thread has left its loop.
				receiveThread.Join();
			}
		}
		public static List<byte[]> o_TempMessageQueue = new List<byte[]>();//临时消息队列
		public static List<IPEndPoint> o_TempMessageQueueAddress = new List<IPEndPoint>();//临时消息队列
	}
}
