/*
 * Creates four device slots up front. On each Update it compares every slot's IsConnected with a
 * cached flag, and it attaches or detaches through InputManager only when that state changes.
 */
using UnityEngine;

namespace InControl
{
	public class OuyaEverywhereDeviceManager : InputDeviceManager
	{
		bool[] deviceConnected = new bool[4];


		public OuyaEverywhereDeviceManager()
		{
			for (int i = 0; i < 4; i++)
			{
				devices.Add( new OuyaEverywhereDevice( i ) );
			}
		}


		public override void Update( ulong updateTick, float deltaTime )
		{
			for (int i = 0; i < 4; i++)
			{
				var device = devices[i] as OuyaEverywhereDevice;
				if (device.IsConnected != deviceConnected[i])
				{
					if (device.IsConnected)
					{
						// Device was attached.
						device.BeforeAttach();

						InputManager.AttachDevice( device );
					}
					else
					{
						// Device was detached.
						InputManager.DetachDevice( device );
					}

					// Caching the new state makes each attach or detach fire once per change
					// instead of every frame.
					deviceConnected[i] = device.IsConnected;
				}
			}
		}


		public static void Enable()
		{
		}
	}
}
