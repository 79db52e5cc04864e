// Stand-in for the IDE's COM automation objects: a proxy of an EnvDTE interface that hands each
// call on to the member of the same name on a plain object, the stand-in host's IdeWindow.
namespace VisualStudio
{
	using System;
	using System.Reflection;
	using System.Runtime.Remoting.Messaging;
	using System.Runtime.Remoting.Proxies;

	public class Automation : RealProxy
	{
		private object objTarget;

		private Automation(Type typInterface, object target) : base(typInterface)
		{
			objTarget = target;
		}

		/// <summary>An object of the interface type whose calls go to the target.</summary>
		public static object Create(Type typInterface, object target)
		{
			return new Automation(typInterface, target).GetTransparentProxy();
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage msgCall = (IMethodCallMessage)msg;
			MethodInfo objMethod = objTarget.GetType().GetMethod(msgCall.MethodName);
			object[] args = msgCall.Args;
			try
			{
				object objResult = objMethod.Invoke(objTarget, args);
				return new ReturnMessage(objResult, args, args.Length, msgCall.LogicalCallContext, msgCall);
			}
			catch (TargetInvocationException ex)
			{
				return new ReturnMessage(ex.InnerException, msgCall);
			}
		}
	}
}
