/*
 * Drives the failure definition editor. SetDefaultValues puts three things into CompList under
 * fixed IDs: a Failure component, a working AssetFailure record and the purchased asset type
 * collection; later handlers fetch them from there. Asset type rows are edited in a modal
 * AssetTypeDefinition page. OnAssetTypeAdd or OnAssetTypeUpd fill the working record and store an
 * add-or-update flag in state. OnSaveAssetType then validates the roadway feature, rejects
 * duplicates and copies the working record into the Failure's AssetFailures. Closing the modal
 * names OnLoadAssetTypeGrid so the grid is rebuilt. Roadway features are stored as keys but shown
 * as codes, so element, lane and marking components convert between the two. OnSaveFailure
 * persists the whole definition only when its fail code is new.
 */
namespace Welririx.AssetManagement
{
    using System;
    using System.Data;
    using Welririx.Core;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.Core.Business;
    using Welririx.AssetManagement.Roadway;

	public class FailureDefinitionApplet:VisualApplet
	{
        /// <summary>
        /// Parent Component for Failure
        /// </summary>
        private const string m_FAILURE = "Failure";
        /// <summary>
        /// Component for Asset Failure
        /// </summary>
        private const string m_ASSETFAIL = "AssetFailure";
        /// <summary>
        /// bool state value to check for Add / Update operation for Asset Failure
        /// </summary>
        private const string m_ISASSETADD = "IsAssetAdd";
        /// <summary>
        /// Collection for Asset Type 
        /// </summary>
        private const string m_ASSETTYPE = "AssetTypeCollection";

        #region VisualApplet Members
	
        /// <summary>
        /// Assigns the view page to this applet
        /// </summary>		
        public override Result InitView()
        {
            Result result = Result.Success;
            result = this.SetViewPage(this.PagePath + "/FailureDefinition.aspx");
            return result;
        }
        /// <summary>
        /// Initial Load of View Page 
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            // Only the modal asset type page needs preparing here. Control visibility and the
            // roadway feature fields are restored from the working AssetFailure that
            // OnAssetTypeAdd cleared or OnAssetTypeUpd filled.
            if (Page.ViewPage == "AssetTypeDefinition.aspx")
            {
                string strFeature = "";
                IAssetFailure assetFail = (IAssetFailure)CompList.GetByID(m_ASSETFAIL);
                if (assetFail != null)
                {
                    // A type above System drives the visibility directly. Otherwise the first
                    // purchased asset type is used, read through the dropdown's
                    // ListBindValueProperty so the value has the same form the dropdown binds.
                    if (assetFail.AssetType.AssetType > (int)Welririx.Core.AssetType.System)
                    {
                        
                        // The type is passed as its integer's ToString form, the same form
                        // OnAssetTypeChanged compares against Roadway.
                        result = OnAssetTypeChanged(assetFail.AssetType.AssetType.ToString());
                        if (result.IsSuccess && assetFail.AssetType.AssetType == (int)Welririx.Core.AssetType.Roadway)
                        {
                            // The stored feature is a key. Loading the matching type component
                            // turns it into the code shown in ebFeature, and ddbRWType is set to
                            // the label that IsValidFeatureType and OnSaveAssetType switch on.
                            switch (assetFail.AssetFeatureType)
                            {
                                case LinearFeatureType.RoadwayElement:
                                    Welririx.AssetManagement.Roadway.IElementType roadElement = (IElementType)this.NewComponent("Welririx.AssetManagement.Roadway.ElementType");
                                    roadElement.ElementKey = assetFail.AssetFeature;
                                    roadElement.LoadByKey();
                                    strFeature = roadElement.Code;
                                    SetControlValue("ddbRWType", "Element");
                                    break;

                                case LinearFeatureType.RoadwayLane:
                                    Welririx.AssetManagement.Roadway.ILaneType roadLane = (ILaneType)this.NewComponent("Welririx.AssetManagement.Roadway.LaneType");
                                    roadLane.LaneKey = assetFail.AssetFeature;
                                    roadLane.LoadByKey();
                                    strFeature = roadLane.Code;
                                    SetControlValue("ddbRWType", "Lane");
                                    break;

                                case LinearFeatureType.RoadwayMarking:
                                    Welririx.AssetManagement.Roadway.IMarkingType roadMarking = (IMarkingType)this.NewComponent("Welririx.AssetManagement.Roadway.MarkingType");
                                    roadMarking.MarkingKey = assetFail.AssetFeature;
                                    roadMarking.LoadByKey();
                                    strFeature = roadMarking.Code;
                                    SetControlValue("ddbRWType", "Marking");
                                    break;
                                // Any other feature type leaves ebFeature blank.
                                default:
                                    strFeature = "";
                                    break;
                            }
                            SetControlValue("ebFeature", strFeature);
                        }
                    }
                    else
                    {
                        DropDownBox ddbAssetType = FindControl("ddbAssetType") as DropDownBox;
                        if (ddbAssetType != null)
                        {
                            object aType;
                            IComponentCollection compAType = CompList.GetByID(m_ASSETTYPE) as IComponentCollection;
                            // A missing or empty collection leaves control visibility as it is.
                            if (compAType != null && compAType.Count > 0)
                            { aType = compAType[0].GetProperty(ddbAssetType.ListBindValueProperty); 
                            // Here += folds the outcome into the result instead of replacing it.
                            result += OnAssetTypeChanged(Converter.CastToString(aType));
                            }
                        }
                    }
                }
            }
            // Base loading runs after the view-specific controls are prepared, and its result is
            // merged in.
            result += base.InitialLoad();
            return result;
        }

        /// <summary>
        /// Assigns the default values for this applet on load of a new applet.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;					

            // The components below are created only when the base defaults succeed.
            result = base.SetDefaultValues();
            if (result.IsSuccess)
            {
                //Create an IFailure
                IFailure failure = (IFailure)this.NewComponent("Welririx.AssetManagement.Failure");
                if (failure != null)
                {
                    failure.ProcessCollectionsRecursively = true;
                    this.CompList.Add(failure, m_FAILURE);
                }

                //Create an IAssetFailure
                IAssetFailure assetFail = (IAssetFailure)this.NewComponent("Welririx.AssetManagement.AssetFailure");
                if (assetFail != null)
                {
                    this.CompList.Add(assetFail, m_ASSETFAIL);
                }
                // Get the asset types
                IAssetTypeCollection assetTypes = this.NewComponent<IAssetTypeCollection>();
                // If loading fails, nothing is registered under m_ASSETTYPE.
                result += assetTypes.Load();
                if (result.IsSuccess)
                {                    
                    // The purchased subset is registered, not the loaded collection itself.
                    this.CompList.Add(assetTypes.GetPurchasedAssetTypesCollection(), m_ASSETTYPE);
                }
            }
            return result;
        }

        /// <summary>
        /// Cleans up the applet on cancel
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Dropping the add/update flag means a later OnSaveAssetType must follow a fresh
            // OnAssetTypeAdd or OnAssetTypeUpd, which set it again.
            this.ClearStateValue(m_ISASSETADD);
        }

        #endregion

        /// <summary>
        /// Loads the Asset Type Grid.
        /// </summary>
        /// <returns></returns>
        public Result OnLoadAssetTypeGrid()
        {
            Result result = Result.Success;
            // Without the Failure component nothing is built and Success is returned.
            IFailure failure = (IFailure)this.CompList.GetByID(m_FAILURE);
            if (failure != null)
            {
                // If the grid has saved state, that state is cleared and refilled; otherwise the
                // Grid control itself receives the table.
                GridState gState = this.GetControlValue("gAssetType") as GridState;
                DataTable dtAssetType = new DataTable();                
                // These column names match the gAssetType grid columns, so each value lands in the
                // grid column of the same name.
                dtAssetType.Columns.Add("gcAssetType", typeof(System.String));
                dtAssetType.Columns.Add("gcUnitType", typeof(System.String));
                dtAssetType.Columns.Add("gcFeatureType", typeof(System.String));
                dtAssetType.Columns.Add("gcFeature", typeof(System.String));
                // This column holds FailureAssetKey, the value OnAssetTypeUpd matches a selected
                // row against.
                dtAssetType.Columns.Add("gcAssetFailureKey", typeof(System.Int32));

                string strFeatureType, strFeature;
                foreach (IAssetFailure assetFail in failure.AssetFailures)
                {
                    // Both strings are reset for each row. A non-roadway row or a failed lookup
                    // then shows blank feature columns instead of the previous row's values.
                    strFeatureType = "";
                    strFeature = "";
                    switch (assetFail.AssetFeatureType)
                    {
                        case LinearFeatureType.RoadwayElement:
                            result += this.LoadLocalString(ref strFeatureType, "LinearTypeElement");
                            Welririx.AssetManagement.Roadway.IElementType LinearElement = (IElementType)this.NewComponent("Welririx.AssetManagement.Roadway.ElementType");
                            if (LinearElement != null)
                            {                                
                                LinearElement.ElementKey = assetFail.AssetFeature;
                                // The code is shown only when a matching element type loads; a
                                // NoDataFound result leaves the feature column blank.
                                result = LinearElement.LoadByKey();
                                if (result.IsSuccess && !result.IsNoDataFound)
                                { strFeature = LinearElement.Code; }
                            }
                            break;

                        case LinearFeatureType.RoadwayLane:
                            result += this.LoadLocalString(ref strFeatureType, "LinearTypeLane");
                            Welririx.AssetManagement.Roadway.ILaneType LinearLane = (ILaneType)this.NewComponent("Welririx.AssetManagement.Roadway.LaneType");
                            if (LinearLane != null)
                            {
                                LinearLane.LaneKey = assetFail.AssetFeature;
                                // Lane rows follow the same rule: a blank code unless the lane
                                // type loads.
                                result = LinearLane.LoadByKey();
                                if (result.IsSuccess && !result.IsNoDataFound)
                                { strFeature = LinearLane.Code; }
                            }
                            break;

                        case LinearFeatureType.RoadwayMarking:
                            result += this.LoadLocalString(ref strFeatureType, "LinearTypeMarking");
                            Welririx.AssetManagement.Roadway.IMarkingType LinearMarking = (IMarkingType)this.NewComponent("Welririx.AssetManagement.Roadway.MarkingType");
                            if (LinearMarking != null)
                            {
                                LinearMarking.MarkingKey = assetFail.AssetFeature;
                                // Marking rows follow the same rule: a blank code unless the
                                // marking type loads.
                                result = LinearMarking.LoadByKey();
                                if (result.IsSuccess && !result.IsNoDataFound)
                                { strFeature = LinearMarking.Code; }
                            }
                            break;
                    }                    
                    // Row values follow the column order. For example, a roadway lane row gets the
                    // asset type description, the unit type, the localized lane label, the lane
                    // code and the row key.
                    dtAssetType.Rows.Add(assetFail.AssetType.Description, assetFail.UnitType, strFeatureType, strFeature, assetFail.FailureAssetKey);
                }

                if (gState == null)
                {
                    Grid gAssetType = (Grid) this.FindControl("gAssetType");
                    if (gAssetType != null)
                    {
                        gAssetType.AddData(dtAssetType, false);
                    }
                }
                else if (gState != null)
                {
                    // ClearData comes first, so rebuilding after each save or cancel replaces the
                    // rows instead of appending to them.
                    gState.ClearData();
                    gState.AddData(dtAssetType, false);
                }
            }
            return result;
        }

        /// <summary>
        /// Method to add an Asset Type
        /// Clears the existing asset failures and opens the AssetTypeDefinition View Page
        /// </summary>
        /// <returns></returns>
        public Result OnAssetTypeAdd()
        {
            Result result = Result.Success;
            // The flag is stored before the modal opens, so OnSaveAssetType can tell whether to
            // append a new row or replace an existing one.
            SaveStateValue(m_ISASSETADD, true);
            IAssetFailure assetFail = (IAssetFailure)this.CompList.GetByID(m_ASSETFAIL);
            if (assetFail != null)
            {
                // Clearing the working record means an add starts from empty fields rather than
                // from the last edited row.
                assetFail.Clear();
                result = OpenModalWindow(PagePath + "/AssetTypeDefinition.aspx", 640, 480, "Add Asset Type");
            }
            return result;
        }

        /// <summary>
        /// Method to update an Asset Type
        /// Copies the Asset Failure selected to the comp and opens the AssetTypeDefinition View Page
        /// </summary>
        /// <param name="AssetFailureKey"></param>
        /// <returns></returns>
        public Result OnAssetTypeUpd(int AssetFailureKey)
        {
            Result result = Result.Success;
            SaveStateValue(m_ISASSETADD, false);
            IAssetFailure assetFail = (IAssetFailure)this.CompList.GetByID(m_ASSETFAIL);
            IFailure failure = (IFailure)this.CompList.GetByID(m_FAILURE);
            if (assetFail != null && failure != null)
            {
                // This is a linear search by FailureAssetKey. If no row matches, the working
                // record keeps its earlier contents and the modal still opens, because result
                // stays Success.
                foreach (IAssetFailure failureAssetFail in failure.AssetFailures)
                {
                    if (failureAssetFail.FailureAssetKey == AssetFailureKey)
                    {
                        result = assetFail.CopyFrom(failureAssetFail);
                        break;
                    }
                }
                if (result.IsSuccess)
                {
                    result = OpenModalWindow(PagePath + "/AssetTypeDefinition.aspx", 640, 480, "Update Asset Type");
                }
            }
            return result;
        }

        /// <summary>
        /// Method to close the Asset Type View Page.
        /// Adds the selected Asset Failure into the parent collection if this is an add action.
        /// If this is an update action, the selected failure asset is removed from the collection and the
        /// modified failure asset added.
        /// </summary>
        /// <returns></returns>
        public Result OnSaveAssetType()
        {
            Result result = Result.Success;
            // Reads the flag stored by OnAssetTypeAdd or OnAssetTypeUpd; the cast expects one of
            // them to have run since the last CleanUpStateSettings.
            bool isAdd = (bool)this.GetStateValue(m_ISASSETADD);
            IAssetFailure assetFail = (IAssetFailure)this.CompList.GetByID(m_ASSETFAIL);
            IFailure failure = (IFailure)this.CompList.GetByID(m_FAILURE);
            // IsValidFeatureType runs inside this condition, so for roadway it writes the resolved
            // feature key into the working record before the duplicate check. When it returns
            // false nothing is saved and its message stays on ebFeature.
            if (assetFail != null && failure != null && IsValidFeatureType())
            {
                // The dropdown label is mapped back to the enum; an unmatched label leaves
                // AssetFeatureType unchanged.
                if (assetFail.AssetType.AssetType == (int)Welririx.Core.AssetType.Roadway)
                {
                    string strAssetFeatureType = this.GetControlValue("ddbRWType") as string;
                    switch (strAssetFeatureType) 
                    {
                        case "Element":
                            assetFail.AssetFeatureType = LinearFeatureType.RoadwayElement;
                            break;
                        case "Lane":
                            assetFail.AssetFeatureType = LinearFeatureType.RoadwayLane;
                            break;
                        case "Marking":
                            assetFail.AssetFeatureType = LinearFeatureType.RoadwayMarking;
                            break;
                    }    
                }

                if (isAdd)
                {//add operations
                    if (!IsDuplicateAssetType())
                    {
                        // The working record is not added itself; a new component receives a copy,
                        // so the next add can clear the working record without touching saved
                        // rows.
                        IAssetFailure newAssetFail = (IAssetFailure)this.NewComponent("Welririx.AssetManagement.AssetFailure");
                        if (newAssetFail != null)
                        {
                            result = newAssetFail.CopyFrom(assetFail);
                            // The new key is the row count plus one. For example, with two rows
                            // present the new row gets key 3.
                            newAssetFail.FailureAssetKey = failure.AssetFailures.Count + 1;
                            result += failure.AssetFailures.Add(newAssetFail);
                            if (result.IsSuccess)
                            {
                                // Closing the modal names OnLoadAssetTypeGrid so the parent grid
                                // is rebuilt with the new row.
                                this.CloseModalView("OnLoadAssetTypeGrid");
                            }
                        }
                    }
                    else
                    {
                        string strDupError = "DuplicateEntryFound"; 
                        result += this.LoadLocalString(ref strDupError, "DuplicateEntryFound");
                        // The message is attached to the asset type dropdown, and the modal stays
                        // open because CloseModalView is not reached.
                        result = this.SetValidationMessage("ddbAssetType", strDupError);
                    }
                }
                else
                {//update operations
                    //compare all other records to see if it is a duplicate record
                    if (!IsDuplicateAssetType())
                    {
                        IAssetFailure newAssetFail = (IAssetFailure)this.NewComponent("Welririx.AssetManagement.AssetFailure");
                        if (newAssetFail != null)
                        {
                            // Removal goes by the working record's FailureAssetKey. Removing
                            // before adding keeps the collection from holding both the old row and
                            // the edited one.
                            failure.AssetFailures.RemoveByKey(assetFail.FailureAssetKey);
                            result = newAssetFail.CopyFrom(assetFail);
                            result += failure.AssetFailures.Add(newAssetFail);
                            if (result.IsSuccess)
                            {
                                this.CloseModalView("OnLoadAssetTypeGrid");
                            }
                        }
                    }
                    else
                    {
                        // Same duplicate handling as the add branch: the message goes on
                        // ddbAssetType and the modal stays open.
                        string strDupError = "DuplicateEntryFound"; 
                        result += this.LoadLocalString(ref strDupError, "DuplicateEntryFound");
                        result = this.SetValidationMessage("ddbAssetType", strDupError);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Method to close the Asset Type View Page without any changes
        /// </summary>
        /// <returns></returns>
        public Result OnCancelAssetType()
        {
            Result result = Result.Success;
            // The grid is rebuilt even on cancel. Edits live only in the working record, so the
            // Failure's rows are unchanged.
            result = this.CloseModalView("OnLoadAssetTypeGrid");
            return result;
        }

        /// <summary>
        /// Returns true unless a roadway feature code is entered and no matching type is found. On
        /// success it writes the matching key into the working AssetFailure, which the duplicate
        /// check and the save then rely on. An empty feature, a non-roadway type or an unmatched
        /// ddbRWType label all pass. On failure it sets a localized message on ebFeature.
        /// </summary>
        private bool IsValidFeatureType()
        {
            Result result = Result.Success;
            bool returnValue = true;
            IAssetFailure assetFail = (IAssetFailure)this.CompList.GetByID(m_ASSETFAIL);
            if (assetFail != null)
            {
                string strAssetType = (string) this.GetControlValue("ddbAssetType");
                // Compared as strings, such as Roadway's integer value rendered with ToString.
                if (strAssetType == ((int)Welririx.Core.AssetType.Roadway).ToString())
                {
                    string strFeature = (string)this.GetControlValue("ebFeature");
                    if (strFeature != null && strFeature.Length > 0)
                    {
                        string strAssetFeatureType = this.GetControlValue("ddbRWType") as string;
                        switch (strAssetFeatureType)
                        {
                            case "Element":
                                Welririx.AssetManagement.Roadway.IElementType LinearElement = (IElementType)this.NewComponent("Welririx.AssetManagement.Roadway.ElementType");
                                if (LinearElement != null)
                                {
                                    LinearElement.Code = strFeature;
                                    // LoadByID looks up the element type by the Code just set;
                                    // NoDataFound means the code is unknown.
                                    result = LinearElement.LoadByID();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    { assetFail.AssetFeature = LinearElement.ElementKey; }
                                    else
                                    {
                                        returnValue = false;
                                        string strInvFeature = "InvalidElementType";
                                        result += this.LoadLocalString(ref strInvFeature, "InvalidElementType");
                                        this.SetValidationMessage("ebFeature", strInvFeature);
                                    }
                                }
                                break;

                            case "Lane":
                                Welririx.AssetManagement.Roadway.ILaneType LinearLane = (ILaneType)this.NewComponent("Welririx.AssetManagement.Roadway.LaneType");
                                if (LinearLane != null)
                                {
                                    LinearLane.Code = strFeature;
                                    // Lane codes are resolved the same way, and a match stores
                                    // LaneKey.
                                    result = LinearLane.LoadByID();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    { assetFail.AssetFeature = LinearLane.LaneKey; }
                                    else
                                    {
                                        returnValue = false;
                                        string strInvFeature = "InvalidLaneType";
                                        result += this.LoadLocalString(ref strInvFeature, "InvalidLaneType");
                                        this.SetValidationMessage("ebFeature", strInvFeature);
                                    }
                                }
                                break;

                            case "Marking":
                                Welririx.AssetManagement.Roadway.IMarkingType LinearMarking = (IMarkingType)this.NewComponent("Welririx.AssetManagement.Roadway.MarkingType");
                                if (LinearMarking != null)
                                {
                                    LinearMarking.Code = strFeature;
                                    // Marking codes are resolved the same way, and a match stores
                                    // MarkingKey.
                                    result = LinearMarking.LoadByID();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    { assetFail.AssetFeature = LinearMarking.MarkingKey; }
                                    else
                                    {
                                        returnValue = false;
                                        string strInvFeature = "InvalidMarkingType";
                                        result += this.LoadLocalString(ref strInvFeature, "InvalidMarkingType");
                                        this.SetValidationMessage("ebFeature", strInvFeature);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Checks to see if the asset type is a duplicate
        /// </summary>
        /// <returns></returns>
        private bool IsDuplicateAssetType()
        {
            // A duplicate is another row with the same asset type, unit type, feature type and
            // feature. The key test stops an update from matching its own original row. For
            // example, if the working record carries key 2 and matches row 1 on all four fields,
            // key 1 differs from 2 and the flag is set.
            bool dupFlag = false;
            IFailure failure = (IFailure)this.CompList.GetByID(m_FAILURE);
            IAssetFailure comp = (IAssetFailure)this.CompList.GetByID(m_ASSETFAIL);
            if (failure != null && comp != null)
            {
                foreach (IAssetFailure failureAssetFail in failure.AssetFailures)
                {
                    if (failureAssetFail.AssetType.AssetType == comp.AssetType.AssetType &&
                        failureAssetFail.UnitType == comp.UnitType &&
                        failureAssetFail.AssetFeatureType == comp.AssetFeatureType &&
                        failureAssetFail.AssetFeature == comp.AssetFeature &&
                        failureAssetFail.FailureAssetKey != comp.FailureAssetKey)
                    {
                        dupFlag = true;
                        break;
                    }
                }
            }
            return dupFlag;
        }
		
        /// <summary>
        /// Triggered on Change of Asset Type
        /// </summary>
        /// <returns></returns>
        public Result OnAssetTypeChanged()
        {
            Result result = Result.Success;
            // The dropdown value is forwarded as a string, so InitialLoad can reuse the same
            // visibility logic with a type code it builds itself.
            string strAssetType = (string)this.GetControlValue("ddbAssetType");
            result = OnAssetTypeChanged(strAssetType);
            return result;
        }
        /// <summary>
        /// Handles the changes for Asset Type dropdown
        /// </summary>
        /// <param name="sTypeCode"></param>
        /// <returns></returns>
        public Result OnAssetTypeChanged(string sTypeCode)
        {
            Result result = Result.Success;

            // Without the working record, no control changes.
            IAssetFailure assetFail = (IAssetFailure)this.CompList.GetByID(m_ASSETFAIL);
            if (assetFail != null)
            {
                // Null, empty or "1" hide all four type-specific controls. Roadway shows the
                // roadway feature dropdown and the feature box instead of the unit type box. Any
                // other code shows only the unit type box. ddbRLType is hidden in every branch.
                if (sTypeCode != null && sTypeCode != "" && sTypeCode != "1")
                {
                    if (sTypeCode == ((int)Welririx.Core.AssetType.Roadway).ToString())
                    {
                        result += this.SetControlAttribute("ebUnitType", "Visible", false);
                        result += this.SetControlAttribute("ddbRWType", "Visible", true);
                        result += this.SetControlAttribute("ddbRLType", "Visible", false);
                        result += this.SetControlAttribute("ebFeature", "Visible", true);
                    }
                    else
                    {
                        result += this.SetControlAttribute("ebUnitType", "Visible", true);
                        result += this.SetControlAttribute("ddbRWType", "Visible", false);
                        result += this.SetControlAttribute("ddbRLType", "Visible", false);
                        result += this.SetControlAttribute("ebFeature", "Visible", false);
                    }
                }
                else
                {
                    result += this.SetControlAttribute("ebUnitType", "Visible", false);
                    result += this.SetControlAttribute("ddbRWType", "Visible", false);
                    result += this.SetControlAttribute("ddbRLType", "Visible", false);
                    result += this.SetControlAttribute("ebFeature", "Visible", false);
                }
            }
            return result;
        }


        /// <summary>
        /// Opens the Unit Type Popup
        /// </summary>
        /// <returns></returns>
        public Result UnitTypePopup()
        {
            Result result = Result.Success;
            // Nothing opens when no asset type is selected.
            string strSelAssetType = GetControlValContaining<string>("ddbAssetType");
            if (!string.IsNullOrEmpty(strSelAssetType))
            {
                IAssetType assetType = this.NewComponent<IAssetType>();
                assetType.AssetType = Converter.CastToInt(strSelAssetType);
                // There are three routes. Non-system types use the agency popup; Roadway searches
                // the roadway type of the Roadway component; other system types run a generic
                // search over the asset's UnitType.Code.
                if (!assetType.IsSystemType())
                {
                    result += this.OpenAgencyAssetUnitTypePopup(assetType.AssetType);
                }
                else if (assetType.AssetType == (int)Welririx.Core.AssetType.Roadway)
                {
                    result += this.OpenGenericSearchWindow(ReturnFromUnitTypePopup, true, true, "Welririx.AssetManagement.Roadway.Roadway", "Roadway.RoadwayDefinition.RoadwayType");
                }
                else
                {
                    string AssetMonikerFromTypeCode = BaseClassUtil.GetAssetMonikerFromTypeCode(assetType.AssetType);
                    // AssetName is the text after the moniker's last dot: a moniker "A.B.Widget"
                    // gives "Widget" and the search field "Widget.UnitType.Code". With no dot,
                    // LastIndexOf returns -1 and the whole moniker is used.
                    string AssetName = AssetMonikerFromTypeCode.Substring(AssetMonikerFromTypeCode.LastIndexOf(".") + 1);
                    result += this.OpenGenericSearchWindow(ReturnFromUnitTypePopup, true, true, AssetMonikerFromTypeCode, AssetName + ".UnitType.Code");
                }
            }
            return result;
        }

        /// <summary>
        ///  Returns from UnitType Popup
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Result ReturnFromUnitTypePopup(params object[] parameters)
       {
           Result result = Result.Success;
            if (parameters != null && parameters.Length > 0)
            {
                // The first parameter is taken as the search grid's state. Only the first selected
                // row's Code cell fills ebUnitType, and nothing changes when no row is selected.
                GridState selectedRecordSet = (GridState)parameters[0];
                if (selectedRecordSet.SelectedRows.Count > 0)
                {
                   result += this.SetControlValue("ebUnitType", selectedRecordSet.SelectedRows[0].Cells.GetByInternalColumnID("Code").Value.ToString());
                }
            }
            return result;
        }


        /// <summary>
        /// Opens the Agency Defined Asset Unit Type popup 
        /// </summary>
        /// <param name="assetType"></param>
        /// <returns></returns>
        public Result OpenAgencyAssetUnitTypePopup(int assetType)
        {
            Result result = Result.Success;
            // The value of the control that raised the event, found through VContext.SourceID, is
            // passed to the child applet along with the asset type.
            string childAppletID = (string)this.GetControlValue(this.VContext.SourceID);
            result = this.CallChildApplet("Welririx.AssetManagement.AgencyDefined.AgencyUnitTypePopupApplet", new EventDelegate(this.OnAgencyAssetUnitTypePopupClosed), new object[] { assetType, childAppletID });
            return result;
        }

        /// <summary>
        ///  Returns from Agency defined Asset UnitType Popup
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result OnAgencyAssetUnitTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;

            if (val != null && val.Length > 0)
            {
                // Only the first returned value is used, in its string form.
                result += this.SetControlValueContaining("ebUnitType", val[0].ToString());
            }
            return result;
        }

        /// <summary>
        /// Method to call the respective popup based on the Linear Type selected
        /// </summary>
        /// <returns></returns>
        public Result OnFeaturePopup()
        {
            Result result = Result.Success;
            object[] args = new object[1];
            // The single argument true goes to whichever roadway type popup opens.
            args[0] = true;
            string strAssetType = (string)this.GetControlValue("ddbAssetType");
            // Only roadway asset types have a feature popup. The ddbRWType label picks element,
            // lane or marking, and each popup's close handler writes the chosen code into
            // ebFeature.
            if (strAssetType == ((int)Welririx.Core.AssetType.Roadway).ToString())
            {
                string strAssetFeatureType = this.GetControlValue("ddbRWType") as string;
                switch (strAssetFeatureType)
                {
                    case "Element":
                        result = this.CallChildApplet("Welririx.AssetManagement.Roadway.ElementTypePopupApplet", new EventDelegate(this.ElementTypePopupClosed), args);
                        break;

                    case "Lane":
                        result = this.CallChildApplet("Welririx.AssetManagement.Roadway.LaneTypePopupApplet", new EventDelegate(this.LaneTypePopupClosed), args);
                        break;

                    case "Marking":
                        result = this.CallChildApplet("Welririx.AssetManagement.Roadway.MarkingTypePopupApplet", new EventDelegate(this.MarkingTypePopupClosed), args);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Popup return event
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result MarkingTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;
            Welririx.AssetManagement.Roadway.IMarkingType marking = (IMarkingType)this.NewComponent("Welririx.AssetManagement.Roadway.MarkingType");
            // The first returned value is cast to int as the marking key; with no values, key 1 is
            // loaded instead. The loaded code fills ebFeature, and IsValidFeatureType later
            // resolves it back to a key.
            if (val.Length > 0)
            {
                marking.MarkingKey = (int)val[0];
            }
            else
            {
                marking.MarkingKey = 1;
            }
            result = marking.LoadByKey();
            result = this.SetControlValue("ebFeature", marking.Code);
            return result;
        }

        /// <summary>
        /// Popup return event
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result ElementTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;
            Welririx.AssetManagement.Roadway.IElementType element = (IElementType)this.NewComponent("Welririx.AssetManagement.Roadway.ElementType");
            // Element keys follow the same rule: the first returned value, or key 1 when none is
            // returned.
            if (val.Length > 0)
            {
                element.ElementKey = (int)val[0];
            }
            else
            {
                element.ElementKey = 1;
            }
            result = element.LoadByKey();
            result = this.SetControlValue("ebFeature", element.Code);
            return result;
        }

        /// <summary>
        /// Popup return event
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result LaneTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;
            Welririx.AssetManagement.Roadway.ILaneType lane = (ILaneType)this.NewComponent("Welririx.AssetManagement.Roadway.LaneType");
            // Lane keys follow the same rule: the first returned value, or key 1 when none is
            // returned.
            if (val.Length > 0)
            {
                lane.LaneKey = (int)val[0];
            }
            else
            {
                lane.LaneKey = 1;
            }
            result = lane.LoadByKey();
            result = this.SetControlValue("ebFeature", lane.Code);
            return result;
        }
		
		#region Failure Related Methods		

        /// <summary>
        /// Checks for the presence of a fail code.
        /// Loads data using the fail code provided and checks for nodatafound result.
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        protected bool DoesFailCodeExist(string Code)
        {
            Result result = Result.Success;
            // Loads a fresh Failure by its code. Any result other than NoDataFound counts as
            // existing, so a load that fails for another reason also reports true.
            Welririx.AssetManagement.IFailure fail = (IFailure)this.NewComponent("Welririx.AssetManagement.Failure");
            fail.Failure = Code;
            result = fail.LoadByID();
            return !result.IsNoDataFound;
        }


        /// <summary>
        /// Checks to see if the fail code already exists in the database.
        /// Loads data using the fail code provided and checks for a duplicate by comparing the keys.
        /// </summary>
        /// <param name="Code">fail code</param>
        /// <param name="key">fail definition key</param>
        /// <returns>true if failure code exists, otherwise false</returns>
        protected bool DoesFailCodeExist(string Code, int key)
        {
            Result result = Result.Success;
            bool ret = false;

            Welririx.AssetManagement.IFailure fail = (IFailure)this.NewComponent("Welririx.AssetManagement.Failure");
            fail.Failure = Code;
            result = fail.LoadByID();
            // Unlike the one-argument form, a failed load counts as absent here. A match with the
            // same FailureDefinitionKey is ignored, so a definition being edited does not collide
            // with itself.
            if (result.IsSuccess && !result.IsNoDataFound &&
                fail.FailureDefinitionKey != key)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Saves the failure definition if its fail code does not exist yet,
        /// otherwise shows a validation message on the fail code
        /// </summary>		
        public Result OnSaveFailure()
        {
            Result result = Result.Success;
            //Get the failure comp
            IFailure failure = (IFailure)this.CompList.GetByID(m_FAILURE);

            if (failure != null)
            {
                // Uses the one-argument check, so any existing definition with this code blocks
                // the save.
                if (!DoesFailCodeExist(failure.Failure))
                {
                    // HasAssets records whether any asset type rows were added through the modal
                    // page.
                    if (failure.AssetFailures.Count > 0)
                    {
                        failure.HasAssets = true;
                    }
                    else
                    {
                        failure.HasAssets = false;
                    }

                    result = failure.AddFailureDefn();
                    if (result.IsSuccess)
                    {
                        // The home page is requested before the confirmation opens, and the
                        // message appears only after a successful add.
                        this.ReturnToHomePage();
                        string strFailureSaved = "FailureSaved";
                        result += this.LoadLocalString(ref strFailureSaved, "FailureSaved");
                        this.OpenMessageBox(strFailureSaved);
                    }
                }
                else
                {
                    string strDupFailCode = "FailureCodeExists";
                    result += this.LoadLocalString(ref strDupFailCode, "FailureCodeExists");
                    // The message marks ebFailCode and nothing is saved; the returned result
                    // carries only the string lookup's outcome.
                    this.SetValidationMessage("ebFailCode", strDupFailCode);
                }
            }
            return result;
        }
        #endregion
    }
}
