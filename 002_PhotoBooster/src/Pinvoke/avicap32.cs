/*
 * Managed declarations for the Video for Windows capture API in avicap32.dll and the user32 calls
 * used with a capture window. They cover the message and window-style numbers, driver enumeration,
 * capture-window creation, and SendMessage, SetWindowPos and DestroyWindow to drive, place and
 * close that window.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Pinvoke
{
	public class Constants
	{
		//
		// constants used with capCreateCaptureWindow (WS_CHILD + WS_VISIBLE) 
		//
		public const uint WM_CAP = 1024U;

		//
		// messages used to control the capture utility
		//
		public const uint WM_CAP_DRIVER_CONNECT = 1034U;
			
		public const uint WM_CAP_DRIVER_DISCONNECT = 1035U;

		public const uint WM_CAP_EDIT_COPY = 1054U;//WM_CAP_START + 30;

		/// <summary>
		/// Capture messages are WM_CAP (1024) plus an offset: DRIVER_CONNECT 1034 is +10,
		/// DISCONNECT +11, DRIVER_SETTINGS_DLG +42, and SET_PREVIEW through SET_SCALE +50 to +53.
		/// </summary>
		public const uint WM_CAP_DRIVER_SETTINGS_DLG = 1066U;

		public const uint WM_CAP_SET_PREVIEW = 1074U;

		public const uint WM_CAP_SET_OVERLAY = 1075U;

		public const uint WM_CAP_SET_PREVIEWRATE = 1076U;

		public const uint WM_CAP_SET_SCALE = 1077U;

		/// <summary>
		/// WS_CHILD is 0x40000000 and WS_VISIBLE 0x10000000; OR them to form
		/// capCreateCaptureWindow's style argument.
		/// </summary>
		public const uint WS_CHILD = 1073741824U;

		public const uint WS_VISIBLE = 268435456U;
	}

	public class Avicap32
	{
		/// <summary>
		/// Fills both StringBuilder buffers up to the given capacities; a nonzero return means
		/// success, so compare with IntPtr.Zero.
		/// </summary>
		[DllImport("avicap32.dll",EntryPoint="capGetDriverDescription")] 
		public static extern IntPtr capGetDriverDescription(ushort index,StringBuilder name,int nameCapacity,StringBuilder description,int descriptionCapacity);

		/// <summary>
		/// With the default ANSI CharSet and ExactSpelling off, the runtime also probes the name
		/// ending in A, so the title is marshaled as ANSI.
		/// </summary>
		[DllImport("avicap32.dll", EntryPoint="capCreateCaptureWindow")]
		public static extern IntPtr capCreateCaptureWindow(string title,uint style,int x,int y,int width,int height,IntPtr window,int id);

	}

	public class User32
	{
		[DllImport("user32.dll", EntryPoint="SendMessage")]
		public static extern IntPtr SendMessage(IntPtr hWnd,uint Msg,IntPtr wParam,IntPtr lParam);

		[DllImport("user32.dll", EntryPoint="SetWindowPos")]
		public static extern IntPtr SetWindowPos(IntPtr hWnd,IntPtr hWndInsertAfter,int X,int Y,int cx,int cy,uint uFlags);

		[DllImport("user32", EntryPoint="DestroyWindow")]
		public static extern IntPtr DestroyWindow(IntPtr hWnd);
	}
}
