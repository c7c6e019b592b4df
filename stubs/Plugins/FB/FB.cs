// Stand-in of the Facebook SDK: no Facebook here, so calls are printed and nobody is logged in.
using System;
using UnityEngine;

public static class FB
{
	public static void Init(Action onInitComplete)
	{
		Engine.Print("FB Init");
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void PublishInstall(Action callback)
	{
		Engine.Print("FB PublishInstall");
		if (callback != null)
			callback();
	}
}
