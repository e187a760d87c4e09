using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.domain.level
{
	// A flag (a skin, a dauber, a power) won on the wheel: collecting it gives it to the player.
	public class CollectableFlag
	{
		public readonly int flag;

		public CollectableFlag(int flag)
		{
			this.flag = flag;
		}

		/// <summary>
		/// Each call produces the flag again; nothing here prevents a second collect.
		/// </summary>
		public void collect()
		{
			FlagsController.ME.produce(flag);
		}

		public override string ToString() => "CollectableFlag[" + flag + "]";
	}
}
