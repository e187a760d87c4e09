namespace com.zalrotor.domain.domain.feedback
{
	// A comment the player writes to the team.
	public class Feedback : RequestDto
	{
		private readonly string message;

		public Feedback(string message)
		{
			this.message = message;
		}

		/// <summary>
		/// The message is written unchanged, with no check on length or content.
		/// </summary>
		public override void WriteExternal(AMF.IDataOutput output)
		{
			output.WriteObject(message);
		}
	}
}
