/// <summary>
/// A normal state that clears all stomp flags before the base OnFinish.
/// </summary>
public class MainCharStateNormal : MainCharState
	{
		override public void OnFinish()
		{
			MainCharState.myChar.fallStomping = false;
			MainCharState.myChar.wasStomping = false;
			MainCharState.myChar.stomping = false;
			base.OnFinish();
		}
	}
