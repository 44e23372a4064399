namespace CalveNor.TalviDex.TapMatch.Levels.View.Powers
{
	internal class CompletePowerView : PowerView
	{
		internal override bool PerformAction()
		{
			if (!levelView.levelModel.CanPerformCalls())
			{
				return false;
			}
			levelView.levelModel.C27();
			return true;
		}
	}
}
