/*
 * Fields that IMessageList.Sort orders by, given as an array in priority order together with a
 * parallel array of ascending flags. None is zero, the fields run from 1 to 16, and Attribute_0
 * stands apart at 99.
 */
using Siemens.Automation.CommonTrace;
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.CommonServices {
    /// <summary>
    /// Defines the order by which messages are sorted
    /// </summary>
    [Private]
    public enum SortOrderFields {
        None = 0, 
        Timestamp = 1,
        LocalTimestamp = 2,
        ServiceId = 3,
        MessageId = 4,
        ServiceNumber = 5,
        MessageNumber = 6,
        Title = 7,
        Text = 8,
        DetailText = 9,
        SequentialNumber = 10,
        LocationText = 11,
        FeedbackMessageClass = 12,
        CollectFeedbackMessageClass = 13,
        ErrorCount = 14,
        WarningCount = 15,
        Username = 16,
        Attribute_0 = 99,
    }
}
