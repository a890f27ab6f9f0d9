using CS_Module.Socket;
using UnityEngine;
using CS_Util;

namespace CS_Module.Socket
{
	/// <summary>
	/// 在主线程分发收到的消息并刷新连接状态
	/// </summary>
	internal class C_102_SocketMessageHandle : MonoBehaviour
	{
		static C_102_SocketMessageHandle instance;
		public static C_102_SocketMessageHandle GetInstance()
		{
			if (instance == null)
			{
				GameObject temO = new GameObject("C_SocketConnect");
				DontDestroyOnLoad(temO);
				instance = temO.AddComponent<C_102_SocketMessageHandle>();
			}
			return instance;
		}
		
		private void Update()
		{
			try
			{
				S_MessageListener();
				
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}
		}

		/// <summary>
		/// 消息监听
		/// </summary>
		void S_MessageListener()
		{
			//*************TCP

			for (int i = 0; i < C_TcpConnectT2L4.o_TcpConnectList.Count; i++)
			{
				if (C_TcpConnectT2L4.o_TcpConnectList[i].o_TempMessageQueue.Count > 0)
				{
					lock (C_TcpConnectT2L4.o_TcpConnectList[i].o_TempMessageQueue)
					{
						var tempList = C_TcpConnectT2L4.o_TcpConnectList[i].o_TempMessageQueue;
						var tempAction = C_TcpConnectT2L4.o_TcpConnectList[i].parameter.d_TcpMessageHandleEvent;
						for (int j = 0; j < tempList.Count; j++)
						{
							try
							{
								if (tempAction != null)
								{
									tempAction(tempList[j]);
								}
							}
							catch (System.Exception e)
							{
								Debug.LogErrorFormat("tcp处理消息错误:___{0}-{1}__{2}__{3}_", tempList[j],
									tempList[j], e.Message, e.StackTrace);
							}
						}
						C_TcpConnectT2L4.o_TcpConnectList[i].o_TempMessageQueue.Clear();
					}
				}

				try
				{
					C_TcpConnectT2L4.o_TcpConnectList[i].S_MainThread_ConnectStateRefresh();
				}
				catch (System.Exception e)
				{
					Debug.LogErrorFormat("tcp状态刷新 出错:___{0}-{1}__",e.Message,e.StackTrace);
				}
			}

			//*************UDP
			if (C_UdpConnectT2L0.o_TempMessageQueue.Count > 0)
			{
				lock (C_UdpConnectT2L0.o_TempMessageQueue)
				{
					try
					{
						var tempList = C_UdpConnectT2L0.o_TempMessageQueue;
						var tempAddressList = C_UdpConnectT2L0.o_TempMessageQueueAddress;
						var tempAction = C_UdpConnectT2L0.d_UdpMessageHandleEvent;
						for (int i = 0; i < tempList.Count; i++)
						{
							try
							{
								if (tempAction != null)
								{
									tempAction(tempList[i],tempAddressList[i]);
								}
							}
							catch (System.Exception e)
							{
								Debug.LogErrorFormat("Udp处理消息错误:___{0}-{1}__{2}__{3}_", tempList[i][0], 
									tempList[i][1], e.Message, e.StackTrace);
							}

						}
					}
					finally
					{
						C_UdpConnectT2L0.o_TempMessageQueue.Clear();
						C_UdpConnectT2L0.o_TempMessageQueueAddress.Clear();
					}
				}

			}
		}



		#region<退出关闭>
		/// <summary>
		/// 关闭所有连接
		/// </summary>
		public void S_Close()
		{
			if (C_UdpConnectT2L0.instance != null)
			{
				C_UdpConnectT2L0.instance.S_CloseListener();
			}
			for (int i = 0; i < C_TcpConnectT2L4.o_TcpConnectList.Count; i++)
			{
				C_TcpConnectT2L4.o_TcpConnectList[i].m_tcp.Close();
				C_TcpConnectT2L4.o_TcpConnectList[i].o_TempMessageQueue.Clear();
			}
			C_TcpConnectT2L4.S_CloseListener();
			C_TcpConnectT2L4.o_TcpConnectList.Clear();

			C_UdpConnectT2L0.o_TempMessageQueue.Clear();
			C_UdpConnectT2L0.o_TempMessageQueueAddress.Clear();
		}
		//应用程序退出是执行
		private void OnApplicationQuit()
		{
#if UNITY_EDITOR
			Debug.Log("社交通讯通道01" + "_____" + instance);
#endif
			S_ApplicationQuit();
		}
		//OnDestroy():销毁时执行此方法
		private void OnDestroy()
		{
#if UNITY_EDITOR
			Debug.Log("社交通讯通道02" + "_____" + instance);
#endif
			S_ApplicationQuit();
		}
		private void S_ApplicationQuit()
		{
#if UNITY_EDITOR
			Debug.Log("社交通讯通道03" + "_____" + instance);
#endif
		}
		#endregion
	}
}
