using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
   /// <summary>
   ///    A visitor object to render the given date period
   /// </summary>
   internal abstract class DatePeriodRenderer : IDatePeriodVisitor
   {
      #region internal API

      //**************************************************************************
      /// <summary>
      ///    Returns the year qualifier render style that we should use for the given format style
      /// </summary>
      //**************************************************************************
      public static DateYearQualifierRenderStyle GetYearQualifierStyle( DataTypeRenderStyle style )
      {
         // Every style maps to RenderBc. Under it, BC is always marked, and AD is marked only
         // where RenderAd's year rule or ForceRenderAd applies.
         return DateYearQualifierRenderStyle.RenderBc;
      }

      //**************************************************************************
      /// <summary>
      ///    Returns the ordinal render style that we should use for the given format style
      /// </summary>
      //**************************************************************************
      public static DatePeriodOrdinalRenderStyle GetOrdinalRenderStyle( DataTypeRenderStyle style )
      {
         // Short and Medium use numerals with a suffix. Long, and any other style, may write
         // ordinals 1–3 as words.
         switch( style )
         {
            case DataTypeRenderStyle.Short: return DatePeriodOrdinalRenderStyle.Numerals;
            case DataTypeRenderStyle.Medium: return DatePeriodOrdinalRenderStyle.Numerals;
            default: return DatePeriodOrdinalRenderStyle.FirstFewAsWords;
         }
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the date period into a string
      /// </summary>
      //**************************************************************************
      public string Render()
      {
         // Reset must run before Accept, because SetPresentationName throws once a name is set.
         // Without it, a second Render on the same instance would throw and could reuse variables
         // from the earlier render.
         Reset();
         m_period.Accept( this );
         // Every Visit overload must call SetPresentationName exactly once. A visitor that sets no
         // name fails here, before any presentation lookup.
         Verify.IsNotNull( m_presentationName );
         // Presentations are looked up by the name chosen during the visit.
         DatePeriodPresentation presentation = m_dateCultureInfo.Presentations[m_presentationName];
         return RenderPresentation( presentation );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the date period into rich text
      /// </summary>
      //**************************************************************************
      public IEnumerable<RichTextElement> RenderPeriodRichText()
      {
         // The whole text is wrapped as one unformatted run.
         return ListUtility.CreateReadOnlyCollection<RichTextElement>( new RichTextElement[] { new RichTextRun { Text = Render() } } );
      }

      //**************************************************************************
      /// <summary>
      ///    The date culture information used for rendering
      /// </summary>
      //**************************************************************************
      public DateDataTypeCultureInfo DateCultureInfo { get { return m_dateCultureInfo; } }

      //**************************************************************************
      /// <summary>
      ///    The culture used for formatting numbers and times
      /// </summary>
      //**************************************************************************
      public CultureInfo FormatCultureInfo { get { return m_formatCultureInfo; } }

      //**************************************************************************
      /// <summary>
      ///    The render style
      /// </summary>
      //**************************************************************************
      public DataTypeRenderStyle Style { get { return m_style; } }

      //**************************************************************************
      /// <summary>
      ///    The year qualifier render style
      /// </summary>
      //**************************************************************************
      public DateYearQualifierRenderStyle YearQualifierStyle { get { return m_yearQualifierStyle; } }

      #endregion

      #region abstract methods / properties

      //**************************************************************************
      /// <summary>
      ///    Renders the ordinal suffix associated with the given ordinal and gender
      /// </summary>
      //**************************************************************************
      protected abstract string RenderOrdinalSuffix( int ordinal, DateDataTypeCultureGender gender );

      //**************************************************************************
      /// <summary>
      ///    Returns the gender associated with the given base precision length
      /// </summary>
      //**************************************************************************
      protected abstract DateDataTypeCultureGender GetGenderForBasePrecisionLength( long basePrecisionLength );

      //**************************************************************************
      /// <summary>
      ///    Returns the gender associated with the given multiplier type
      /// </summary>
      //**************************************************************************
      protected abstract DateDataTypeCultureGender GetGenderForMultiplier( DatePeriodPointMultiplier multiplier );

      #endregion

      #region IDatePeriodVisitor

      //**************************************************************************
      /// <summary>
      ///    Renders one or two cardinal years into string form
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodPointCardinalYear period )
      {
         // add the common point values associated with all points
         AddCommonPointValues( period );

         // add in common year specific values
         Variables["zeroBasedYear"] = RenderYear( period.ZeroBasedYear, period );

         // find the year period associated with our current year
         DatePeriodPointCardinalYear yearPeriod = DatePeriodPointCardinalYear.TryCreateFromZeroBasedYear( period.ZeroBasedYear, period.Qualifier );
         // The year period name stays empty when no year period can be derived from the year, or
         // when the derived one has the same precision. It is rendered only when this period's
         // precision differs from the one implied by the year alone.
         Variables["optionalYearPeriodName"] = yearPeriod == null || period.BasePrecisionLength == yearPeriod.BasePrecisionLength
            ? string.Empty
            : RenderTitle( period.BasePrecisionLength.ToString( CultureInfo.InvariantCulture ), "yearPeriodName" );

         // set the presentation, adding the year specific values as needed
         switch( period.Multiplier )
         {
            case DatePeriodPointMultiplier.Double:
               Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
               // The cast requires the next period of the base period to be a cardinal year too.
               // Any other type throws InvalidCastException.
               var nextPeriod = ( DatePeriodPointCardinalYear )period.GetBasePeriod().GetNextPeriod();
               Variables["nextPeriodZeroBasedYear"] = RenderYear( nextPeriod.ZeroBasedYear, period );

               if( period.Qualifier == nextPeriod.Qualifier )
               {
                  // Short form: both years share one era. For BC pairs, AreDatesSwapped is true,
                  // and the two rendered years are exchanged after both variables exist.
                  SetPresentationName( "PointCardinalYearPeriodDoubleShort" );

                  // sometimes the normal period parser can swap the two years
                  // this will "un-swap" the days / years in that case
                  if( AreDatesSwapped( period ) ) SwapVariables( "zeroBasedYear", "nextPeriodZeroBasedYear" );
               }
               else
               {
                  SetPresentationName( "PointCardinalYearPeriodDoubleLong" );
                  // ForceRenderAd is used because the eras differ. Both halves must show their era
                  // even for years above 1000, where RenderAd would render nothing under RenderBc.
                  Variables["nextPeriodAd"] = ForceRenderAd( nextPeriod.Qualifier );
                  Variables["nextPeriodBc"] = RenderBc( nextPeriod.Qualifier );
               }
               break;

            case DatePeriodPointMultiplier.None:
               SetPresentationName( "PointCardinalYearPeriod" );
               break;

            case DatePeriodPointMultiplier.Half:
               SetPresentationName( Style == DataTypeRenderStyle.Short ? "PointCardinalYearPeriodHalfShort" : "PointCardinalYearPeriodHalfLong" );
               break;

            default:
               // Quarter and any other multiplier are not supported for cardinal years.
               throw new InvalidOperationException( StringUtility.FormatInvariant( "Unsupported multiplier:{0}", period.Multiplier ) );
         }
      }

      //**************************************************************************
      /// <summary>
      ///    Renders one or two day-year-month periods into a string
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodPointDay period )
      {
         // add the common point values associated with all points
         AddCommonPointValues( period );

         // add in common day specific values
         Variables["year"] = RenderYear( period.Year, period );
         Variables["month"] = RenderMonth( period.Month );
         Variables["day"] = RenderDay( period.Day );

         // set the presentation, adding the day specific values as needed
         switch( period.Multiplier )
         {
            case DatePeriodPointMultiplier.Double:
               Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
               DatePeriodPointDay nextPeriodDay = ( DatePeriodPointDay )period.GetBasePeriod().GetNextPeriod();
               Variables["nextPeriodDay"] = RenderDay( nextPeriodDay.Day );

               // The short form is used only when just the day differs; year, month and era must
               // all match. Any other difference switches to the long form, which renders the next
               // period's own year, era and month.
               if( period.Year == nextPeriodDay.Year && period.Month == nextPeriodDay.Month && period.Qualifier == nextPeriodDay.Qualifier )
                  SetPresentationName( "PointDayPeriodDoubleShort" );
               else
               {
                  SetPresentationName( "PointDayPeriodDoubleLong" );
                  Variables["nextPeriodYear"] = RenderYear( nextPeriodDay.Year, period );
                  // With different eras, AD is forced on the next period. With the same era, the
                  // usual RenderAd rule applies, with the year check taken from the first period.
                  Variables["nextPeriodAd"] = period.Qualifier != nextPeriodDay.Qualifier ? ForceRenderAd( nextPeriodDay.Qualifier ) : RenderAd( nextPeriodDay.Qualifier, period );
                  Variables["nextPeriodBc"] = RenderBc( nextPeriodDay.Qualifier );
                  Variables["nextPeriodMonth"] = RenderMonth( nextPeriodDay.Month );
               }
               break;

            case DatePeriodPointMultiplier.None:
               SetPresentationName( "PointDayPeriod" );
               break;

            default:
               // Only Double and None are supported for day points.
               throw new InvalidOperationException( StringUtility.FormatInvariant( "Unknown multiplier:{0}", period.Multiplier ) );
         }
      }

      //**************************************************************************
      /// <summary>
      ///    Renders one or two point month periods into text
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodPointMonth period )
      {
         // add the common point values associated with all points
         AddCommonPointValues( period );

         // add the month specific point values, overriding previously defined
         // ones if needed.
         Variables["year"] = RenderYear( period.Year, period );
         Variables["month"] = RenderMonth( period.Month );

         // set the presentation, adding the month specific values as needed
         switch( period.Multiplier )
         {
            case DatePeriodPointMultiplier.Double:
               Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
               DatePeriodPointMonth nextPeriodMonth = ( DatePeriodPointMonth )period.GetBasePeriod().GetNextPeriod();
               Variables["nextPeriodMonth"] = RenderMonth( nextPeriodMonth.Month );

               // The short form requires the same year and era. Otherwise the next period gets its
               // own year and an explicit era.
               if( period.Year == nextPeriodMonth.Year && period.Qualifier == nextPeriodMonth.Qualifier )
                  SetPresentationName( "PointMonthPeriodDoubleShort" );
               else
               {
                  SetPresentationName( "PointMonthPeriodDoubleLong" );
                  Variables["nextPeriodYear"] = RenderYear( nextPeriodMonth.Year, period );
                  Variables["nextPeriodAd"] = ForceRenderAd( nextPeriodMonth.Qualifier );
                  Variables["nextPeriodBc"] = RenderBc( nextPeriodMonth.Qualifier );
               }
               break;

            case DatePeriodPointMultiplier.None:
               SetPresentationName( "PointMonthPeriod" );
               break;

            default:
               // Only Double and None are supported for month points.
               throw new InvalidOperationException( StringUtility.FormatInvariant( "Unknown multiplier:{0}", period.Multiplier ) );
         }
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given ordinal year period into string form
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodPointOrdinalYear period )
      {
         // The hint is computed once and shared by both ordinals of a Double. Both halves then
         // render as words or both as numerals, never mixed. For Double the word limit is one
         // lower (2), so ordinal 3 makes both halves numerals.
         bool ordinalHint = UsesOrdinalWords( period );

         // add the common point values associated with all points
         AddCommonPointValues( period );

         // add in common year specific values
         DateDataTypeCultureGender gender = GetGenderForBasePrecisionLength( period.BasePrecisionLength );
         // For en-US this is always None.
         Variables["ordinal"] = RenderOrdinal( period.Ordinal, gender, ordinalHint, period );
         Variables["yearPeriodName"] = RenderTitle( period.BasePrecisionLength.ToString( CultureInfo.InvariantCulture ), "yearPeriodName" );

         // set the presentation, adding the year specific values as needed
         switch( period.Multiplier )
         {
            case DatePeriodPointMultiplier.Double:
               Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
               var nextPeriod = ( DatePeriodPointOrdinalYear )period.GetBasePeriod().GetNextPeriod();
               Variables["nextOrdinal"] = RenderOrdinal( nextPeriod.Ordinal, gender, ordinalHint, period );

               if( period.Qualifier == nextPeriod.Qualifier )
               {
                  // Short form with one shared era. For BC pairs, the two rendered ordinals are
                  // exchanged once both "ordinal" and "nextOrdinal" have been set.
                  SetPresentationName( "PointOrdinalYearPeriodDoubleShort" );

                  // sometimes the normal period parser can swap the two dates
                  // this will "un-swap" the dates in that case
                  if( AreDatesSwapped( period ) ) SwapVariables( "ordinal", "nextOrdinal" );
               }
               else
               {
                  SetPresentationName( "PointOrdinalYearPeriodDoubleLong" );
                  Variables["nextPeriodAd"] = ForceRenderAd( nextPeriod.Qualifier );
                  Variables["nextPeriodBc"] = RenderBc( nextPeriod.Qualifier );
               }
               break;

            case DatePeriodPointMultiplier.None:
               SetPresentationName( "PointOrdinalYearPeriod" );
               break;

            case DatePeriodPointMultiplier.Half:
               SetPresentationName( Style == DataTypeRenderStyle.Short ? "PointOrdinalYearPeriodHalfShort" : "PointOrdinalYearPeriodHalfLong" );
               break;

            default:
               throw new InvalidOperationException( StringUtility.FormatInvariant( "Unsupported multiplier:{0}", period.Multiplier ) );
         }
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given single year period into text
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodPointSingleYear period )
      {
         // add the common point values associated with all points
         AddCommonPointValues( period );

         // add in common year specific values
         Variables["year"] = RenderYear( period.Year, period );

         // set the presentation, adding the year specific values as needed
         switch( period.Multiplier )
         {
            case DatePeriodPointMultiplier.Double:
               {
                  Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
                  var nextPeriod = ( DatePeriodPointSingleYear )period.GetBasePeriod().GetNextPeriod();
                  Variables["nextPeriodYear"] = RenderYear( nextPeriod.Year, period );

                  if( period.Qualifier == nextPeriod.Qualifier )
                     SetPresentationName( "PointSingleYearPeriodDoubleShort" );
                  else
                  {
                     SetPresentationName( "PointSingleYearPeriodDoubleLong" );
                     Variables["nextPeriodAd"] = ForceRenderAd( nextPeriod.Qualifier );
                     Variables["nextPeriodBc"] = RenderBc( nextPeriod.Qualifier );
                  }
               }
               break;

            case DatePeriodPointMultiplier.None:
               SetPresentationName( "PointSingleYearPeriod" );
               break;

            case DatePeriodPointMultiplier.Half:
               // Half, and Quarter without a hint, share the generic part presentations. These
               // rely on the part variables added by AddCommonPointValues, which exist only when
               // Part is set.
               SetPresentationName( Style == DataTypeRenderStyle.Short ? "PointSingleYearPeriodPartShort" : "PointSingleYearPeriodPartLong" );
               break;

            case DatePeriodPointMultiplier.Quarter:
               switch( period.Hint )
               {
                  case DateReferenceHint.None:
                     SetPresentationName( Style == DataTypeRenderStyle.Short ? "PointSingleYearPeriodPartShort" : "PointSingleYearPeriodPartLong" );
                     break;

                  case DateReferenceHint.Season:
                     SetPresentationName( "PointSingleYearPeriodSeason" );
                     // Part must be present before reading Value. A null Part fails here instead
                     // of with an InvalidOperationException from Nullable.Value.
                     Verify.IsNotNull( period.Part );
                     DateReferenceSeason season;
                     switch( period.Part.Value )
                     {
                        // Quarters map to seasons in order: 1 winter, 2 spring, 3 summer, 4 fall.
                        // Any other value throws.
                        case 1: season = DateReferenceSeason.Winter; break;
                        case 2: season = DateReferenceSeason.Spring; break;
                        case 3: season = DateReferenceSeason.Summer; break;
                        case 4: season = DateReferenceSeason.Fall; break;
                        default: throw new InvalidOperationException( StringUtility.FormatInvariant( "Unknown season for quarter:{0}, hint:{1}", period.Part.Value, period.Hint ) );
                     }
                     Variables["season"] = RenderTitle( season.ToString(), "season" );
                     // The hemisphere is left empty for this mapping. Its slot in the shared
                     // season presentation collapses through the whitespace cleanup.
                     Variables["hemisphere"] = string.Empty;
                     break;

                  case DateReferenceHint.SouthernSeason:
                     SetPresentationName( "PointSingleYearPeriodSeason" );
                     Verify.IsNotNull( period.Part );
                     DateReferenceSeason antiSeason;
                     switch( period.Part.Value )
                     {
                        // The southern mapping is offset by two quarters: quarter 1 is summer and
                        // quarter 3 is winter.
                        case 1: antiSeason = DateReferenceSeason.Summer; break;
                        case 2: antiSeason = DateReferenceSeason.Fall; break;
                        case 3: antiSeason = DateReferenceSeason.Winter; break;
                        case 4: antiSeason = DateReferenceSeason.Spring; break;
                        default: throw new InvalidOperationException( StringUtility.FormatInvariant( "Unknown season for quarter:{0}, hint:{1}", period.Part.Value, period.Hint ) );
                     }
                     Variables["season"] = RenderTitle( antiSeason.ToString(), "season" );
                     Variables["hemisphere"] = RenderTitle( "Southern", "hemisphere" );
                     break;

                  default:
                     throw new InvalidOperationException( StringUtility.FormatInvariant( "Unknown hint:{0}", period.Hint ) );
               }

               break;
            default:
               throw new InvalidOperationException( StringUtility.FormatInvariant( "Unknown multiplier:{0}", period.Multiplier ) );
         }
      }

      //**************************************************************************
      /// <summary>
      ///    Renders time to string form
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodPointTime period )
      {
         SetPresentationName( "PointTimePeriod" );

         AddCommonPointValues( period );

         Variables["year"] = RenderYear( period.Year, period );
         Variables["month"] = RenderMonth( period.Month );
         Variables["day"] = RenderDay( period.Day );

         var hour = period.Hour;
         // A missing minute or second becomes 0 only so a DateTime can be built. GetTimeFormat
         // then omits the missing fields from the output.
         var minute = period.Minute ?? 0;
         var second = period.Second ?? 0;
         // Only the time of day is used; year 1, January 1 is just a carrier. The DateTime
         // constructor throws ArgumentOutOfRangeException for an hour outside 0–23 or a minute or
         // second outside 0–59.
         var time = new DateTime( 1, 1, 1, hour, minute, second );

         Variables["time"] = time.ToString( GetTimeFormat( period ), FormatCultureInfo );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given day range into string form
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodRangeDay period )
      {
         SetPresentationName( "RangeDayPeriod" );

         // add in the day specific values
         Variables["month"] = RenderMonth( period.EndDayPeriod.Month );
         // Month, year and era come only from the end day period. The start contributes just its
         // day, which is rendered against the end's month and year.
         Variables["year"] = RenderYear( period.EndDayPeriod.Year, period );
         // For a range, DoesYearRequireAd checks the range's end year.
         Variables["ad"] = RenderAd( period.EndDayPeriod.Qualifier, period );
         Variables["bc"] = RenderBc( period.EndDayPeriod.Qualifier );
         Variables["startDay"] = RenderDay( period.StartDay );
         Variables["endDay"] = RenderDay( period.EndDayPeriod.Day );
         Variables["rangeSeparator"] = RenderRangeSeparator( period );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given generic range into string form
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodRangeGeneric period )
      {
         SetPresentationName( "RangeGenericPeriod" );

         // When start and end eras differ, both ends are rendered with RenderAd, which always
         // marks AD. A mixed range then shows both eras explicitly. Matching eras use this
         // renderer's own qualifier style.
         DateYearQualifierRenderStyle yearQualifierStyle = ( period.StartPeriod.Qualifier == period.EndPeriod.Qualifier ) ?
                                                            yearQualifierStyle = m_yearQualifierStyle :
                                                            yearQualifierStyle = DateYearQualifierRenderStyle.RenderAd;

         // Words are used only when this renderer allows them and both ends qualify. Otherwise
         // both ends fall back to numerals, so one side is never a word while the other is a
         // numeral.
         DatePeriodOrdinalRenderStyle ordinalRenderStyle = ( m_ordinalRenderStyle == DatePeriodOrdinalRenderStyle.FirstFewAsWords &&
                                                             UsesOrdinalWords( period.StartPeriod ) &&
                                                             UsesOrdinalWords( period.EndPeriod ) ) ?
                                                            ordinalRenderStyle = DatePeriodOrdinalRenderStyle.FirstFewAsWords :
                                                            ordinalRenderStyle = DatePeriodOrdinalRenderStyle.Numerals;


         // Each end is rendered on its own through the culture with the shared qualifier and
         // ordinal styles. Only the separator is added here.
         Variables["startPeriod"] = DateCultureInfo.RenderPeriod( period.StartPeriod, m_style, yearQualifierStyle, ordinalRenderStyle );
         Variables["endPeriod"] = DateCultureInfo.RenderPeriod( period.EndPeriod, m_style, yearQualifierStyle, ordinalRenderStyle );
         Variables["rangeSeparator"] = RenderRangeSeparator( period );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given month range into string form
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodRangeMonth period )
      {
         SetPresentationName( "RangeMonthPeriod" );

         // Base RenderModifier ignores both period arguments; subclasses receive them in case they
         // need them.
         Variables["startModifier"] = RenderModifier( period.StartModifier, period, period );
         Variables["startMonth"] = RenderMonth( period.StartMonth );
         // The end month period is rendered in full, with its own year and era. The start
         // contributes only a modifier and a month name.
         Variables["endPeriod"] = DateCultureInfo.RenderPeriod( period.EndMonthPeriod, m_style, m_yearQualifierStyle );
         Variables["rangeSeparator"] = RenderRangeSeparator( period );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given ordinal year range into string form
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodRangeOrdinalYear period )
      {
         SetPresentationName( "RangeOrdinalYearPeriod" );

         // Gender, plural period name and era all come from the end year period. The start ordinal
         // is assumed to share them.
         DateDataTypeCultureGender gender = GetGenderForBasePrecisionLength( period.EndYearPeriod.BasePrecisionLength );
         // Words are used only when both start and end ordinals lie in 1–3.
         bool ordinalHint = UsesOrdinalWords( period );
         Variables["startModifier"] = RenderModifier( period.StartModifier, period, period );
         Variables["startOrdinal"] = RenderOrdinal( period.StartOrdinal, gender, ordinalHint, period );
         Variables["endModifier"] = RenderModifier( period.EndYearPeriod.Modifier, period.EndYearPeriod, period );
         Variables["endOrdinal"] = RenderOrdinal( period.EndYearPeriod.Ordinal, gender, ordinalHint, period );

         // there are special cases above where we can swap the order of the two ordinal dates
         // if that happens, un-swap them
         if( AreDatesSwapped( period ) )
         {
            // The modifiers are swapped together with the ordinals so each modifier stays attached
            // to its own ordinal. Swapping only the ordinals would move a start modifier onto the
            // end value.
            SwapVariables( "startModifier", "endModifier" );
            SwapVariables( "startOrdinal", "endOrdinal" );
         }

         Variables["yearPeriodNamePlural"] = RenderTitle( period.EndYearPeriod.BasePrecisionLength.ToString( CultureInfo.InvariantCulture ), "yearPeriodNamePlural" );
         Variables["ad"] = RenderAd( period.EndYearPeriod.Qualifier, period );
         Variables["bc"] = RenderBc( period.EndYearPeriod.Qualifier );
         Variables["rangeSeparator"] = RenderRangeSeparator( period );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given single year range into string form
      /// </summary>
      //**************************************************************************
      public virtual void Visit( DatePeriodRangeSingleYear period )
      {
         // add in the relevant variables
         Variables["startYear"] = RenderYear( period.StartYearPeriod.Year, period );
         // The BC marker is taken from the start's era and the AD marker from the end's era. In a
         // mixed range such as BC to AD, each side is marked once.
         Variables["endYear"] = RenderYear( period.EndYearPeriod.Year, period );
         Variables["startModifier"] = RenderModifier( period.StartPeriod.Modifier, period.StartPeriod, period );
         Variables["endModifier"] = RenderModifier( period.EndPeriod.Modifier, period.EndPeriod, period );
         Variables["bc"] = RenderBc( period.StartPeriod.Qualifier );
         Variables["rangeSeparator"] = RenderRangeSeparator( period );

         // determine if this is a simple range with the same qualifiers
         // or not
         if( DatePeriodRangeSingleYear.IsSimpleYearRange( period.StartYearPeriod, period.EndYearPeriod ) &&
             period.StartPeriod.Qualifier == period.EndPeriod.Qualifier )
         {
            // Same-qualifier form: a simple year range with matching eras. AD follows the normal
            // RenderAd rule.
            SetPresentationName( "RangeSingleYearPeriodSameQualifier" );
            Variables["ad"] = RenderAd( period.EndPeriod.Qualifier, period );
         }
         else
         {
            SetPresentationName( "RangeSingleYearPeriodDifferentQualifier" );
            // Mixed or non-simple ranges always show AD on an AD end, whatever the year.
            Variables["ad"] = ForceRenderAd( period.EndPeriod.Qualifier );
         }
      }

      #endregion

      #region data members

      private readonly DatePeriod m_period;
      private readonly DateDataTypeCultureInfo m_dateCultureInfo;
      private readonly CultureInfo m_formatCultureInfo;
      private readonly DataTypeRenderStyle m_style;
      private readonly DateYearQualifierRenderStyle m_yearQualifierStyle;
      private readonly DatePeriodOrdinalRenderStyle m_ordinalRenderStyle;
      private readonly Dictionary<string, string> m_variables;
      private string m_presentationName;

      #endregion

      #region protected constructor

      //**************************************************************************
      /// <summary>
      ///    Initializes a new instance of the DatePeriodRenderer class that renders
      ///    the given date period with the given style properties, in the given
      ///    culture.
      /// </summary>
      //**************************************************************************
      protected DatePeriodRenderer( DatePeriod period, DateDataTypeCultureInfo dateCultureInfo, DataTypeRenderStyle style, DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle )
      {
         m_period = period;
         m_dateCultureInfo = dateCultureInfo;
         // Numbers and times are formatted with the culture's format culture, which is captured
         // once per renderer.
         m_formatCultureInfo = dateCultureInfo.Culture.FormatCultureInfo;
         m_style = style;
         m_yearQualifierStyle = yearQualifierStyle;
         m_ordinalRenderStyle = ordinalRenderStyle;
         // One dictionary is reused for every render and cleared by Reset.
         m_variables = new Dictionary<string, string>();
      }

      #endregion

      #region protected properties

      //**************************************************************************
      /// <summary>
      ///    Dictionary of the variable name to value, which will be inserted into
      ///    the named presentation.
      /// </summary>
      //**************************************************************************
      protected Dictionary<string, string> Variables { get { return m_variables; } }

      #endregion

      #region DatePeriodPointTime methods

      //**************************************************************************
      /// <summary>
      ///    Returns the time formatting for a particular date period point time
      /// </summary>
      //**************************************************************************
      protected virtual string GetTimeFormat( DatePeriodPointTime period )
      {
         // With no minute, only the hour and AM/PM designator are shown; 14:00 in en-US renders as
         // "2 PM". With a minute but no second, the culture's short time pattern "t" is used.
         // Otherwise the long pattern "T" is used.
         if( period.Minute == null ) return "h tt";

         if( period.Second == null ) return "t";

         return "T";
      }

      #endregion

      #region value rendering methods

      //**************************************************************************
      /// <summary>
      ///    Renders the given year, without qualifier
      /// </summary>
      //**************************************************************************
      protected virtual string RenderYear( long year, DatePeriod period )
      {
         // Years below 10000 get no group separator, so 1999 stays "1999". From 10000 up, "#,#"
         // groups the digits, e.g. 12000 becomes "12,000" in en-US. Negative years below 10000
         // take the first branch.
         if( year < 10000 ) return year.ToString( FormatCultureInfo );

         return year.ToString( "#,#", FormatCultureInfo );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given day
      /// </summary>
      //**************************************************************************
      protected virtual string RenderDay( int day )
      {
         return day.ToString( FormatCultureInfo );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given ordinal
      /// </summary>
      //**************************************************************************
      protected virtual string RenderOrdinal( int ordinal, DateDataTypeCultureGender gender, bool useOrdinalWordHint, DatePeriod period, bool isPartOrdinal = false )
      {
         // decide if we're rendering words for this ordinal
         if( useOrdinalWordHint && m_ordinalRenderStyle == DatePeriodOrdinalRenderStyle.FirstFewAsWords && ordinal >= c_minOrdinalWithWords && ordinal <= c_maxOrdinalWithWords )
            return RenderTitle( StringUtility.FormatInvariant( "{0}{1}", ordinal, gender ), "ordinalWords" );

         // Words are used only when the caller's hint allows, the style is FirstFewAsWords and the
         // ordinal is 1–3. The word key is the ordinal followed by the gender name, e.g. "2None".
         // Otherwise the output is the culture-formatted number plus the culture's suffix.
         return StringUtility.FormatInvariant( "{0}{1}", ordinal.ToString( FormatCultureInfo ), RenderOrdinalSuffix( ordinal, gender ) );
      }

      //**************************************************************************
      /// <summary>
      ///    Returns the range separator string for the given range
      /// </summary>
      //**************************************************************************
      protected virtual string GetRangeSeparatorWord( DatePeriodRange range )
      {
         return RenderTitle( "range", "separatorWord" );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given modifier
      /// </summary>
      //**************************************************************************
      protected virtual string RenderModifier( DateReferenceModifier modifier, DatePeriod localPeriod, DatePeriod completePeriod )
      {
         // No modifier renders as empty, so no stray space is added.
         if( modifier == DateReferenceModifier.None ) return "";
         string result = RenderTitle( modifier.ToString(), "modifier" );
         // A rendered modifier ending in "-" is joined directly to the following word. Any other
         // modifier gets one trailing space.
         if( !result.EndsWith( "-" ) ) result += " ";
         return result;
      }

      #endregion

      #region protected utility methods

      //**************************************************************************
      /// <summary>
      ///    Returns true if the given period has swapped start / end dates at the
      ///    very end of the render process.
      /// </summary>
      //**************************************************************************
      protected bool AreDatesSwapped( DatePeriod period )
      {
         // we only care about Double and Ordinal years here
         DatePeriodPointCardinalYear cardinalPoint = period as DatePeriodPointCardinalYear;
         // Swapping applies only in two cases. The first is a Double cardinal or ordinal year
         // point where both the point and its next period are BC. The second is an ordinal year
         // range whose end period is BC. Everything else, including mixed-era doubles, keeps its
         // stored order.
         DatePeriodPointOrdinalYear ordinalPoint = period as DatePeriodPointOrdinalYear;
         DatePeriodRangeOrdinalYear ordinalRange = period as DatePeriodRangeOrdinalYear;

         // check if it's a double cardinal or ordinal year in the BC era
         if( ( cardinalPoint != null && cardinalPoint.Multiplier == DatePeriodPointMultiplier.Double &&
               cardinalPoint.Qualifier == DateReferenceYearQualifier.BC && cardinalPoint.GetBasePeriod().GetNextPeriod().Qualifier == DateReferenceYearQualifier.BC ) ||
             ( ordinalPoint != null && ordinalPoint.Multiplier == DatePeriodPointMultiplier.Double &&
               ordinalPoint.Qualifier == DateReferenceYearQualifier.BC && ordinalPoint.GetBasePeriod().GetNextPeriod().Qualifier == DateReferenceYearQualifier.BC ) )
            return true;

         // check for a range with upper qualifier BC
         return ordinalRange != null && ordinalRange.EndYearPeriod.Qualifier == DateReferenceYearQualifier.BC;
      }

      //**************************************************************************
      /// <summary>
      ///    Returns the "start" point of the pair of dates that make up the range.
      ///    This takes into account the date swapping that may occur in certain
      ///    rendering situations.
      /// </summary>
      //**************************************************************************
      protected DatePeriodPoint GetRenderingStartPoint( DatePeriodRange range )
      {
         // The visual start is the stored end whenever AreDatesSwapped holds.
         return AreDatesSwapped( range ) ? range.EndPeriod : range.StartPeriod;
      }

      //**************************************************************************
      /// <summary>
      ///    Returns the "end" point of the pair of dates that make up the range.
      ///    This takes into account the date swapping that may occur in certain
      ///    rendering situations.
      /// </summary>
      //**************************************************************************
      protected DatePeriodPoint GetRenderingEndPoint( DatePeriodRange range )
      {
         // Mirrors GetRenderingStartPoint.
         return AreDatesSwapped( range ) ? range.StartPeriod : range.EndPeriod;
      }

      //**************************************************************************
      /// <summary>
      ///    Sets the name of the presentation to use when rendering the date.
      /// </summary>
      //**************************************************************************
      protected void SetPresentationName( string name )
      {
         if( name == null ) throw new ArgumentNullException( "name" );
         // Only one presentation may be chosen per render. Reset clears the name between renders.
         if( m_presentationName != null ) throw new ArgumentException( "SetPresentationName can only be called once per render" );
         m_presentationName = name;
      }

      //**************************************************************************
      /// <summary>
      ///    Adds the common set of "point"-based variables to the dictionary
      /// </summary>
      //**************************************************************************
      protected void AddCommonPointValues( DatePeriodPoint period )
      {
         // Modifier, AD and BC are set for every point. The part variables exist only when Part is
         // set, so a presentation naming them for a point without a part throws in
         // RenderPresentation.
         Variables["modifier"] = RenderModifier( period.Modifier, period, period );
         Variables["ad"] = RenderAd( period.Qualifier, period );
         Variables["bc"] = RenderBc( period.Qualifier );

         if( period.Part != null )
         {
            // The part value is formatted with the same format culture as FormatCultureInfo.
            Variables["partValue"] = period.Part.Value.ToString( DateCultureInfo.Culture.FormatCultureInfo );
            // Part ordinals always carry the word hint, but style and the 1–3 limit still apply.
            // For example, Quarter 4 renders as a numeral with a suffix.
            Variables["partOrdinal"] = RenderOrdinal( period.Part.Value, GetGenderForMultiplier( period.Multiplier ), true, period, true );
            Variables["partName"] = RenderTitle( period.Multiplier.ToString(), "partName" );
         }
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the near date qualifier with no decision logic.  Always use this string.
      /// </summary>
      //**************************************************************************
      protected string ForceRenderAd( DateReferenceYearQualifier qualifier )
      {
         // if we're not supposed to render the AD portion - bail
         if( qualifier != DateReferenceYearQualifier.AD ||
             ( m_yearQualifierStyle != DateYearQualifierRenderStyle.RenderAd && m_yearQualifierStyle != DateYearQualifierRenderStyle.RenderBc ) )
            return "";

         // Ignores the year entirely: AD is shown whenever the qualifier is AD and the style is
         // RenderAd or RenderBc. This is used where two sides have different eras, so both carry a
         // marker.
         return RenderTitle( qualifier.ToString(), "yearQualifier" );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the near date qualifier
      /// </summary>
      //**************************************************************************
      protected string RenderAd( DateReferenceYearQualifier qualifier, DatePeriod period )
      {
         // if we're not supposed to render the AD portion - bail
         if( qualifier != DateReferenceYearQualifier.AD ||
             ( m_yearQualifierStyle != DateYearQualifierRenderStyle.RenderAd &&
               ( m_yearQualifierStyle != DateYearQualifierRenderStyle.RenderBc ||
                 ( !DoesYearRequireAd( period ) && !IsMillennialPeriod( period ) ) ) ) )
            return "";

         // Under RenderAd, AD is always shown. Under RenderBc, AD appears only when the year is at
         // most 1000 or the period is a millennium. For example, AD 1500 renders empty, while AD
         // 800 renders the qualifier. BC input always renders empty here.
         return RenderTitle( qualifier.ToString(), "yearQualifier" );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the far date qualifier
      /// </summary>
      //**************************************************************************
      protected string RenderBc( DateReferenceYearQualifier qualifier )
      {
         // if we're not supposed to render the BC portion - bail
         if( qualifier != DateReferenceYearQualifier.BC ||
             ( m_yearQualifierStyle != DateYearQualifierRenderStyle.RenderAd &&
               m_yearQualifierStyle != DateYearQualifierRenderStyle.RenderBc ) )
            return "";

         // BC is shown under either RenderAd or RenderBc, whatever the year.
         return RenderTitle( qualifier.ToString(), "yearQualifier" );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the month name for the given month number
      /// </summary>
      //**************************************************************************
      protected string RenderMonth( int month )
      {
         // Month names are looked up by the invariant month number, e.g. "3".
         return RenderTitle( month.ToString( CultureInfo.InvariantCulture ), "monthName" );
      }

      #endregion
      #region render logic methods

      //**************************************************************************
      /// <summary>
      ///    Renders the range separator of the  date
      /// </summary>
      //**************************************************************************
      protected string RenderRangeSeparator( DatePeriodRange range )
      {
         // thin-space en-dash for short / medium, render word form for long
         return ( Style == DataTypeRenderStyle.Short || Style == DataTypeRenderStyle.Medium || IsRangeSeparatorSurroundedByNumbers( range ) ) ? "\u2009\u2013\u2009" : StringUtility.FormatInvariant( " {0} ", GetRangeSeparatorWord( range ) );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the uncertainty separator of the date
      /// </summary>
      //**************************************************************************
      protected string RenderUncertaintySeparator()
      {
         // Short and Medium use "/"; other styles use the separator word surrounded by spaces.
         return ( Style == DataTypeRenderStyle.Short || Style == DataTypeRenderStyle.Medium ) ? "/" : StringUtility.FormatInvariant( " {0} ", RenderTitle( "uncertainty", "separatorWord" ) );
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the value to the appropriate title table
      /// </summary>
      //**************************************************************************
      protected string RenderTitle( string value, string titleTable )
      {
         return DateCultureInfo.TitleTables.RenderValue( value, titleTable, Style );
      }

      //**************************************************************************
      /// <summary>
      ///    Returns true if the given period uses ordinal words to describe its point(s)
      /// </summary>
      //**************************************************************************
      protected bool UsesOrdinalWords( DatePeriod period )
      {
         // check - is this period an ordinal period?
         DatePeriodPointOrdinalYear point = period as DatePeriodPointOrdinalYear;
         // A point qualifies for words with ordinal 1–3, or 1–2 for a Double. A range qualifies
         // only when both its start and end ordinals are 1–3.
         DatePeriodRangeOrdinalYear range = period as DatePeriodRangeOrdinalYear;

         // if it is check - should we be rendering ordinal words for this point?
         return ( point != null && point.Ordinal >= c_minOrdinalWithWords && ( ( point.Multiplier != DatePeriodPointMultiplier.Double && point.Ordinal <= c_maxOrdinalWithWords ) ||
                                                                               ( point.Multiplier == DatePeriodPointMultiplier.Double && point.Ordinal <= c_maxOrdinalWithWords - 1 ) ) ||
                 ( range != null && range.StartOrdinal >= c_minOrdinalWithWords && range.StartOrdinal <= c_maxOrdinalWithWords && range.EndYearPeriod.Ordinal >= c_minOrdinalWithWords && !( range.EndYearPeriod.Ordinal > c_maxOrdinalWithWords ) ) );
      }

      //**************************************************************************
      /// <summary>
      ///    Returns true if the given year requires an "AD" near date marker to
      ///    avoid ambiguity.
      /// </summary>
      //**************************************************************************
      private static bool DoesYearRequireAd( DatePeriod period )
      {
         // find the year to check, if necessary
         long maxYear = long.MaxValue;
         // Points are checked by their own year and ranges by their end year. Any other period
         // type keeps long.MaxValue and so never requires AD.
         if( period is DatePeriodPoint ) maxYear = ( ( DatePeriodPoint )period ).ToPointData().Year;
         else if( period is DatePeriodRange ) maxYear = ( ( DatePeriodRange )period ).ToRangeData().End.Year;

         // check if needs to render AD
         return maxYear <= 1000;
      }

      //**************************************************************************
      /// <summary>
      ///    Returns true if the given period is a millenium, which also requires
      ///    an "AD" near date marker to avoid ambiguity.
      /// </summary>
      //**************************************************************************
      private static bool IsMillennialPeriod( DatePeriod period )
      {
         // look for millennial cardinal years
         DatePeriodPointCardinalYear cardinal;
         DatePeriodPointOrdinalYear ordinal;
         DatePeriodRangeOrdinalYear range;
         // A period counts as a millennium when its base precision length is exactly 1000.
         if( ( cardinal = period as DatePeriodPointCardinalYear ) != null && cardinal.BasePrecisionLength == 1000 ) return true;
         if( ( ordinal = period as DatePeriodPointOrdinalYear ) != null && ordinal.BasePrecisionLength == 1000 ) return true;
         if( ( range = period as DatePeriodRangeOrdinalYear ) != null && range.EndYearPeriod.BasePrecisionLength == 1000 ) return true;
         return false;
      }

      //**************************************************************************
      /// <summary>
      ///    Returns true if the given range will have its range separator
      ///    rendered in number form, as opposed to as surrounded by whitespace
      ///    and a separator.
      /// </summary>
      //**************************************************************************
      private static bool IsRangeSeparatorSurroundedByNumbers( DatePeriodRange range )
      {
         // day ranges are separated by numbers
         if( range is DatePeriodRangeDay ) return true;

         // same-precision single year ranges are separated by numbers
         var singleYearRange = range as DatePeriodRangeSingleYear;
         // Day ranges, and single-year ranges with matching eras and no end modifier, keep the
         // en-dash even in Long style. All other ranges use the separator word there.
         return singleYearRange != null && singleYearRange.StartPeriod.Qualifier == singleYearRange.EndPeriod.Qualifier && singleYearRange.EndPeriod.Modifier == DateReferenceModifier.None;
      }

      //**************************************************************************
      /// <summary>
      ///    Swaps the two variables in our variable list
      /// </summary>
      //**************************************************************************
      private void SwapVariables( string leftName, string rightName )
      {
         // Both variables must already be set, or the dictionary indexer throws
         // KeyNotFoundException.
         string temp = Variables[leftName];
         Variables[leftName] = Variables[rightName];
         Variables[rightName] = temp;
      }

      //**************************************************************************
      /// <summary>
      ///    Resets the internal render state
      /// </summary>
      //**************************************************************************
      private void Reset()
      {
         m_presentationName = null;
         m_variables.Clear();
      }

      //**************************************************************************
      /// <summary>
      ///    Renders the given presentation into a result string, using our
      ///    variables
      /// </summary>
      //**************************************************************************
      private string RenderPresentation( DatePeriodPresentation presentation )
      {
         var result = new StringBuilder();
         foreach( DatePeriodPresentationPart part in presentation.Parts )
         {
            // Parts with literal content are copied as-is; all other parts are variable
            // references.
            if( part.Content != null )
               result.Append( part.Content );
            else
            {
               // Every variable named by the presentation must have been set by the visitor. The
               // message names the culture language and presentation so missing entries can be
               // traced.
               if( !m_variables.ContainsKey( part.Variable ) )
                  throw new InvalidOperationException( StringUtility.FormatInvariant( "Unknown variable: {0} in culture: {1} and presentation: {2}", part.Variable, m_dateCultureInfo.Culture.LanguageName, presentation.Name ) );

               result.Append( m_variables[part.Variable] );
            }
         }

         // remove any "extra" whitespace that's been added and return the result
         string final = result.ToString();
         // Collapses runs of ASCII spaces left behind by variables that rendered empty (no
         // modifier, no AD, empty hemisphere). For example, "Winter  1850" becomes "Winter 1850".
         // Thin spaces (U+2009) are not matched, so the range separator keeps its spacing.
         final = s_extraWhitespace.Replace( final, " " );

         // Trims spaces left at either end when the first or last variable of a presentation
         // rendered empty.
         return final.Trim();
      }

      private static readonly Regex s_extraWhitespace = new Regex( " +" );

      #endregion

      /// <summary>
      /// Ordinals 1 to 3 inclusive are eligible for words; Double points stop one lower.
      /// </summary>
      private const int c_minOrdinalWithWords = 1;
      private const int c_maxOrdinalWithWords = 3;
   }
   /// <summary>
   ///    A visitor object to render the given date period
   /// </summary>
   internal class DatePeriodRendererEnUs : DatePeriodRenderer
   {
      #region public constructor

      //**************************************************************************
      /// <summary>
      ///    Initializes a new instance of the DatePeriodRenderer class that renders
      ///    the given date period with the given style properties, in the given
      ///    culture.
      /// </summary>
      //**************************************************************************
      public DatePeriodRendererEnUs( DatePeriod period, DateDataTypeCultureInfo dateCultureInfo, DataTypeRenderStyle style, DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle )
         : base( period, dateCultureInfo, style, yearQualifierStyle, ordinalRenderStyle )
      { }

      #endregion

      #region abstract function implementations

      //**************************************************************************
      /// <summary>
      ///    Return translationNum that calls the appropriate english suffix.
      /// </summary>
      //**************************************************************************
      protected override string RenderOrdinalSuffix( int ordinal, DateDataTypeCultureGender gender )
      {
         // ordinal parts
         int tensPart = ( ordinal % 100 ) / 10;
         int onesPart = ordinal % 10;

         // find the correct suffix
         string translationNum;
         // A tens digit of 1 forces "-th", so 11, 12, 13 and 112 take "-th" while 21 takes "-st".
         // A negative ordinal yields negative digits and also falls through to "-th".
         if( tensPart == 1 )
            translationNum = "4";     // ordinal 1X = "-th"
         else if( onesPart == 1 )
            translationNum = "1";     // ordinal X1 = "-st"
         else if( onesPart == 2 )
            translationNum = "2";     // ordinal X2 = "-nd"
         else if( onesPart == 3 )
            translationNum = "3";     // ordinal X3 = "-rd"
         else
            translationNum = "4";     // ordinal Xn = "-th"

         // render the ordinal suffix
         return DateCultureInfo.TitleTables.RenderValue( translationNum, "ordinalSuffix", Style );
      }

      //**************************************************************************
      /// <summary>
      ///    Returns DateDataTypeCultureGender.None, since this language has no
      ///    concept of gender linked to basePrecisionLength
      /// </summary>
      //**************************************************************************
      protected override DateDataTypeCultureGender GetGenderForBasePrecisionLength( long basePrecisionLength )
      {
         // English ordinals do not vary with precision.
         return DateDataTypeCultureGender.None;
      }

      //**************************************************************************
      /// <summary>
      ///    Returns DateDataTypeCultureGender.None, since this language has no
      ///    concept of gender linked to DatePeriodPointMultiplier
      /// </summary>
      //**************************************************************************
      protected override DateDataTypeCultureGender GetGenderForMultiplier( DatePeriodPointMultiplier multiplier )
      {
         // English part ordinals do not vary with multiplier.
         return DateDataTypeCultureGender.None;
      }

      #endregion
   }
}
