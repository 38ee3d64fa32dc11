namespace Apex.Steering.Behaviours
{
	/// <summary>
	/// Monostatos' own chase on the disco level, on the unit tagged "enemy": he chases as every
	/// ChaseBehaviour does. HUDNoteControler freezes him when the notes start; he dances where he
	/// stands until the note timer has run out, then chases again.
	/// </summary>
	public class NEWMonostatosChaseBehavior : ChaseBehaviour
	{
		private bool _isFrozen;

		protected override void Update()
		{
			if (_isFrozen && !HUDNoteControler.RunNoteTimer)
			{
				FreezeChase(false);
			}
			base.Update();
		}

		/// <summary>
		/// True stops him and makes him dance; false ends the dance and the chase goes on.
		/// </summary>
		public void FreezeChase(bool freeze)
		{
			_isFrozen = freeze;
			if (freeze)
			{
				StopChasing();
			}
			else
			{
				StartChasing();
			}
		}
	}
}
