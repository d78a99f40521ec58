/*
 * Pairs a display text with an integer value for selection lists.
 */
namespace CloudDataRecoveryService.Helpers
{
	public class ComboBoxItem
	{
		public string Text { get; set; }
		public int Value { get; set; }
	}
}
