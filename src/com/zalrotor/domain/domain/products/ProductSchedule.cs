namespace com.zalrotor.domain.domain.products
{
	// The offers the server has scheduled now; the last one received is ME.
	public class ProductSchedule : ListReplyDto<ProductScheduleDetails>
	{
		public static ProductSchedule ME;

		public class Command : XRemoteCommand<ProductSchedule>
		{
			protected override void execute(ProductSchedule schedule)
			{
				// Each schedule replaces the previous one whole. ME stays null until the first one
				// arrives.
				ME = schedule;
			}
		}
	}
}
