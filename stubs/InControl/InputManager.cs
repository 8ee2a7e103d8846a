// Stand-in for InControl's InputManager: the attached devices, updated once a frame (by a hidden behaviour Setup creates, or by the game), and the active device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();
		static GameObject runner;
		static ulong tick;
		static int updatedFrame = -1;

		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;
		public static event Action<InputDevice> OnActiveDeviceChanged;

		public static InputDevice ActiveDevice { get; private set; }
		public static List<InputDevice> Devices { get { return devices; } }

		static InputManager() { ActiveDevice = InputDevice.Null; }

		public static void Setup()
		{
			devices.Clear();
			ActiveDevice = InputDevice.Null;
			updatedFrame = -1;
			if (runner) return;
			runner = new GameObject("InControl");
			runner.AddComponent<InputManagerUpdater>();
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}

		// Runs once per frame: a second call in the same frame does nothing, so the game may call it before reading input.
		public static void Update()
		{
			if (updatedFrame == Time.frameCount) return;
			updatedFrame = Time.frameCount;
			tick++;
			foreach (InputDevice device in devices.ToArray()) device.Update(tick);
			InputDevice latest = ActiveDevice;
			foreach (InputDevice device in devices)
				if (device.LastChangeTick > latest.LastChangeTick) latest = device;
			if (latest != ActiveDevice) SetActive(latest);
		}

		public static void AttachDevice(InputDevice inputDevice)
		{
			devices.Add(inputDevice);
			if (OnDeviceAttached != null) OnDeviceAttached(inputDevice);
			if (ActiveDevice == InputDevice.Null) SetActive(inputDevice);
		}

		static void SetActive(InputDevice device)
		{
			ActiveDevice = device;
			if (OnActiveDeviceChanged != null) OnActiveDeviceChanged(device);
		}
	}

	internal sealed class InputManagerUpdater : MonoBehaviour
	{
		void Update() { InputManager.Update(); }
	}
}
