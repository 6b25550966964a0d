/*
 * Captures a keyboard combo for a new binding over repeated Listen calls. It waits until no keys
 * are held, records the first combo pressed, and returns a KeyBindingSource once that combo is
 * released, then resets.
 */
namespace InControl
{
	public class KeyBindingSourceListener : BindingSourceListener
	{
		KeyCombo detectFound;
		int detectPhase;


		public void Reset()
		{
			detectFound.Clear();
			detectPhase = 0;
		}


		public BindingSource Listen( BindingListenOptions listenOptions, InputDevice device )
		{
			if (!listenOptions.IncludeKeys)
			{
				return null;
			}

			if (detectFound.IncludeCount > 0 && !detectFound.IsPressed && detectPhase == 2)
			{
				var bindingSource = new KeyBindingSource( detectFound );
				Reset();
				return bindingSource;
			}

			var currentKeyCombo = KeyCombo.Detect( listenOptions.IncludeModifiersAsFirstClassKeys );
			if (currentKeyCombo.IncludeCount > 0)
			{
				// Only the first combo pressed is kept, because keys pressed while in phase 2 skip
				// this branch.
				if (detectPhase == 1)
				{
					detectFound = currentKeyCombo;
					detectPhase = 2;
				}
			}
			else
			{
				if (detectPhase == 0)
				{
					detectPhase = 1;
				}
			}

			return null;
		}
	}
}
