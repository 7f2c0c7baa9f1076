using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;

namespace Ralbevel.InstanceManager
{
  /// <summary>
  /// the command line that a later copy of the program hands to the first one
  /// </summary>
  public class InstanceCallbackEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public InstanceCallbackEventArgs(string[] commandLineArgs)
    {
      CommandLineArgs = commandLineArgs;
    }

    /// <summary>
    /// the later copy's arguments, program path first
    /// </summary>
    public string[] CommandLineArgs { get; private set; }
  }

  /// <summary>
  /// Keeps one running copy of a program per name. A named wait handle tells whether a copy is
  /// already running; a later copy hands its command line to it over an IPC remoting channel.
  /// </summary>
  public static class ApplicationInstanceManager
  {
    const string PROXY_URI = "InstanceProxy";

    /// <summary>
    /// Kept for the life of the process: the name stays taken while it is open.
    /// </summary>
    static EventWaitHandle m_instanceHandle;

    /// <summary>
    /// The object that the first copy publishes; a call on it runs the callback in that copy.
    /// </summary>
    internal class InstanceProxy : MarshalByRefObject
    {
      readonly EventHandler<InstanceCallbackEventArgs> m_callback;

      public InstanceProxy(EventHandler<InstanceCallbackEventArgs> callback)
      {
        m_callback = callback;
      }

      public void HandOver(string[] commandLineArgs)
      {
        m_callback(this, new InstanceCallbackEventArgs(commandLineArgs));
      }

      // lives as long as the process
      public override object InitializeLifetimeService()
      {
        return null;
      }
    }

    /// <summary>
    /// True in the first process of this name, which then receives the arguments of later ones
    /// through callback. A later process hands its arguments on and gets false.
    /// </summary>
    public static bool CreateSingleInstance(string name, EventHandler<InstanceCallbackEventArgs> callback)
    {
      bool bCreatedNew;
      EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.ManualReset, name, out bCreatedNew);
      if (bCreatedNew)
      {
        m_instanceHandle = handle;
        ChannelServices.RegisterChannel(new IpcServerChannel(name, name), false);
        RemotingServices.Marshal(new InstanceProxy(callback), PROXY_URI);
        return true;
      }

      handle.Close();
      if (ChannelServices.GetChannel("ipc client") == null)
      {
        ChannelServices.RegisterChannel(new IpcClientChannel(), false);
      }
      InstanceProxy proxy = (InstanceProxy)Activator.GetObject(typeof(InstanceProxy), "ipc://" + name + "/" + PROXY_URI);
      proxy.HandOver(Environment.GetCommandLineArgs());
      return false;
    }
  }
}
