/*
 * Builds a table of failure codes for a popup search view and hands it to the base search applet.
 * InitView fills a new table through GetFailureCodeDataTable, then passes it with the popup
 * control path to the base InitView and adds that call's result to the one from filling. A failure
 * is kept only if it has not expired and, for asset types above System, it is linked to the given
 * asset type and unit type or has no links at all.
 */
namespace Welririx.AssetManagement
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using Welririx.Common;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Business.Reflection;
    using Welririx.Search;
    using Welririx.UI.Objects;
    using Welririx.UI.Web.Controls;

    public class FailureCodePopupApplet : SearchApplet
    {
        #region Public Methods

        public Result InitView(int iAssetType, string sUnitType)
        {
            Result res = Result.Success;
            DataTable TempTable = new DataTable();
            res = this.GetFailureCodeDataTable(iAssetType, sUnitType, TempTable);

            res += InitView(true, true, PagePath + "/FailureCodePopup.ascx", TempTable);

            return res;
        }

        #endregion

        #region Private Methods

        private Result GetFailureCodeDataTable(int iAssetType, string sUnitType, DataTable TempTable)
        {
            Result res = Result.Success;
            bool bAdd = false;
            // The column order here must match the order of values in the row array added below,
            // and the captions are set by the same indexes.
            TempTable.Columns.Add("gcFailKey", typeof(int));
            TempTable.Columns.Add("gcCode", typeof(string));
            TempTable.Columns.Add("gcDescription", typeof(string));
            TempTable.Columns.Add("gcExpireDate", typeof(DateTime));
            TempTable.Columns[0].Caption = "FailureDefinitionKey";
            TempTable.Columns[1].Caption = "Failure";
            TempTable.Columns[2].Caption = "Description";
            TempTable.Columns[3].Caption = "ExpireDate";

            // If the component cannot be created, the table keeps its columns but gets no rows and
            // Success is returned.
            IFailureCollection failures = (IFailureCollection) NewComponent("Welririx.AssetManagement.FailureCollection");
            if (failures != null)
            {
                res = failures.Load();
                // When loading fails or finds no data, that result is returned with an empty
                // table.
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    foreach (IFailure fail in failures)
                    {
                        // Reset for each failure so a match on the previous one does not carry
                        // over.
                        bAdd = false;
                        // An expire date equal to the null default counts as never expiring;
                        // otherwise it must be later than today, so a code expiring today is left
                        // out.
                        if ((fail.ExpireDate == NullDefault.DateTimeDefault) || (fail.ExpireDate > ServerApplication.GetDateToday()))
                        {
                            // Asset types at or below System take every unexpired failure without
                            // checking links.
                            if (iAssetType > (int)Welririx.Core.AssetType.System)
                            {
                                if (fail.AssetFailures.Count == 0)
                                {
                                    bAdd = true;
                                }
                                else
                                {
                                    foreach (IAssetFailure assFail in fail.AssetFailures)
                                    {
                                        if (assFail.AssetType.AssetType == iAssetType)
                                        {
                                            // An empty unit type on a link matches any unit type;
                                            // for example, with asset type 5 and unit "A", a link
                                            // (5, "") or (5, "A") adds the failure, while (5, "B")
                                            // alone does not.
                                            if (assFail.UnitType.Length <= 0)
                                            {
                                                bAdd = true;
                                            }
                                            else if (assFail.UnitType == sUnitType)
                                            {
                                                bAdd = true;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                bAdd = true;
                            }
                        }

                        if (bAdd)
                        {
                            TempTable.Rows.Add(new object[] {fail.FailureDefinitionKey, fail.Failure.ToString(), 
                                fail.Description.ToString(), fail.ExpireDate});
                        }
                    }
                }
            }
            return res;
        }

        #endregion
    }
}
