namespace CalveNor.TalviDex.TapMatch.Levels.View.Powers
{
	internal class BackPowerView : PowerView
	{
		private protected override bool GetButtonIsInteractable()
		{
			return levelView.levelModel.gridHistory.performedStates.Length > 0;
		}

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
