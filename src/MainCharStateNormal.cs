public class MainCharStateNormal : MainCharState
	{
		override public void OnFinish()
		{
			MainChar mainChar = MainCharState.myChar;
			MainChar mainChar2 = MainCharState.myChar;
			// Clears all three stomp flags before leaving normal play.
			bool wasStomping = false;
			MainCharState.myChar.fallStomping = wasStomping;
			mainChar2.wasStomping = wasStomping = wasStomping;
			mainChar.stomping = wasStomping;
			base.OnFinish();
		}
	}
