/*
 * Question contract placed by SortOrder within a group id, optionally under a ParentId, with a
 * question type plus the limits and text options that shape its answer.
 */
using Dalberen.Core.Enums;

namespace Dalberen.Core.Interfaces
{
    public interface ITestPlanQuestion : IBaseInterface
    {
        string Name { get; set; }
        int SortOrder { get; set; }
        int? ParentId { get; set; }
        int TestPlanQuestionGroupId { get; set; }

        TestPlanQuestionType TestPlanQuestionType { get; set; }
        TestPlanMeasurementType? TestPlanMeasurementType { get; set; }
        /// <summary>
        /// Each limit is nullable, so any of them may be left unset.
        /// </summary>
        int? MinCharacters { get; set; }
        int? MaxCharacters { get; set; }
        int? DecimalPlaces { get; set; }
        decimal? MinValue { get; set; }
        decimal? MaxValue { get; set; }
        string TrueTextValue { get; set; }
        string FalseTextValue { get; set; }
        /// <summary>
        /// All drop-down options sit in this one string rather than in a collection.
        /// </summary>
        string TextDropDownOptionList { get; set; }
        bool IsRequired { get; set; }
    }
}
