/*
 * Empty ScriptableObject type with no fields or behavior of its own.
 */
using UnityEngine;

namespace InControl
{
	public class ICadePluginPath : ScriptableObject
	{
	}
}
