/*
 * Backs a failure-definition viewer page and a modal asset-type page that edit one failure and the
 * asset failures attached to it. SetDefaultValues registers a failure, a single asset-failure edit
 * buffer and a loaded asset-type collection in CompList under the key constants, and the other
 * methods fetch them back by those keys. InitView loads the failure and opens the viewer, whose
 * InitialLoad fills the asset-type grid. The add and update handlers store an add/update flag,
 * prime the buffer and open the modal page. OnSaveAssetType validates, checks duplicates, writes,
 * reloads the failure and closes the modal.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.AssetManagement.Roadway;

namespace Welririx.AssetManagement
{
    /// <summary>
    /// One applet serves both pages: InitialLoad branches on Page.ViewPage, so the viewer and the
    /// modal asset-type page share the same component list and state values.
    /// </summary>
    public class FailureDefinitionViewerApplet : InfoViewerApplet
    {
		// Component Keys
		private const string m_FAILURE = "Failure";
		/// <summary>
		/// Key of the single asset-failure component used as the edit buffer for both add and
		/// update; OnAssetTypeAdd clears it and OnAssetTypeUpd reloads it, so only one asset
		/// failure is edited at a time.
		/// </summary>
		private const string m_ASSETFAIL = "AssetFailure";
		/// <summary>
		/// Key of the asset-type collection, loaded once in SetDefaultValues; InitialLoad reads its
		/// first entry to pick a default when the buffer holds no type above System.
		/// </summary>
		private const string m_ASSETTYPE = "AssetTypeCollection";
		// State Keys
		private const string m_ISASSETADD = "IsAssetAdd";

		#region View Methods
		
		/// <summary>
        /// Initializes the view
        /// </summary>
        /// <param name="FailKey">FailureDefinition Key</param>
        /// <returns>Result class</returns>
		public Result InitView(int FailKey)
		{
			Result result = Result.Success;

            // Base viewer set-up runs with the key and the failure component key before the
            // failure component is read back from CompList.
            InitInfoViewer(FailKey, m_FAILURE);

			// Get Failure Def Component
			IFailure failure = CompList.GetByID(m_FAILURE) as IFailure;
			if (failure != null)
			{
				// The key must be set before LoadByKey, since the load reads it to find the row.
				failure.FailureDefinitionKey = FailKey;
				result = failure.LoadByKey();
				// Only a load that succeeds and finds a row opens the viewer; on no-data or
				// failure the load result is returned and no window opens.
				if (result.IsSuccess && !result.IsNoDataFound)
				{ // open child page
					// Opens the viewer page at 800 by 636; that page's InitialLoad then builds the
					// asset-type grid from the failure loaded here.
					result = OpenWindow(this.PagePath + "/FailureDefinitionViewer.aspx", 800, 636);
				}
			}

			return result;
		}

		#endregion

		#region Load Methods

        /// <summary>
        /// Loads extra stuff for this applet
        /// </summary>
        /// <returns></returns>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
            // The modal asset-type page restores its type and feature fields here, and the viewer
            // page fills its grid; any other page returns success untouched.
            if (Page.ViewPage == "AssetTypeDefinition.aspx")
            {
                // Code stays empty when the stored feature type matches none of the roadway cases
                // below.
                string Code = "";
                IAssetFailure assetfail = CompList.GetByID(m_ASSETFAIL) as IAssetFailure;
                if (assetfail != null)
                {
                    // A type above System already held in the buffer, as after OnAssetTypeUpd
                    // loads a row, drives field visibility; a type at or below System falls to the
                    // branch that picks a default type.
                    if (assetfail.AssetType.AssetType > (int)Welririx.Core.AssetType.System)
                    {
                        result = OnAssetTypeChanged(assetfail.AssetType.AssetType.ToString());
                        // Feature fields are restored only for roadway types, and only when the
                        // visibility update succeeded.
                        if (result.IsSuccess && (assetfail.AssetType.AssetType == (int)Welririx.Core.AssetType.Roadway))
                        {
                            // Each case loads the roadway feature by the stored key to turn it
                            // back into the code the user types, and sets ddbRWType to the text
                            // that OnSaveAssetType and IsValidFeatureType switch on; e.g. a lane
                            // feature with key 7 whose lane code is L2 shows Lane and L2.
                            switch (assetfail.AssetFeatureType)
                            {
                                case (LinearFeatureType.RoadwayElement):
                                    IElementType element = NewComponent("Welririx.AssetManagement.Roadway.ElementType") as IElementType;
                                    element.ElementKey = assetfail.AssetFeature;
                                    element.LoadByKey();
                                    Code = element.Code;
                                    SetControlValue("ddbRWType", "Element");
                                    break;
                                case (LinearFeatureType.RoadwayLane):
                                    ILaneType lane = NewComponent("Welririx.AssetManagement.Roadway.LaneType") as ILaneType;
                                    lane.LaneKey = assetfail.AssetFeature;
                                    lane.LoadByKey();
                                    Code = lane.Code;
                                    SetControlValue("ddbRWType", "Lane");
                                    break;
                                case (LinearFeatureType.RoadwayMarking):
                                    IMarkingType marking = NewComponent("Welririx.AssetManagement.Roadway.MarkingType") as IMarkingType;
                                    marking.MarkingKey = assetfail.AssetFeature;
                                    marking.LoadByKey();
                                    Code = marking.Code;
                                    SetControlValue("ddbRWType", "Marking");
                                    break;
                                default:
                                    Code = "";
                                    break;
                            }
                            // The code is written even when empty, so ebFeature never keeps an
                            // earlier entry.
                            SetControlValue("ebFeature", Code);
                        }
                    }
                    else
                    {
                        // With no usable stored type, the first asset type in the loaded
                        // collection sets visibility, read through the same property the dropdown
                        // binds its values to.
                        DropDownBox ddbAssetType = FindControl("ddbAssetType") as DropDownBox;
                        if (ddbAssetType != null)
                        {
                            IComponentCollection assetTypes = CompList.GetByID(m_ASSETTYPE) as IComponentCollection;
                            // A missing or empty collection leaves field visibility as it was.
                            if (assetTypes != null && assetTypes.Count > 0)
                            {
                                object val = assetTypes[0].GetProperty(ddbAssetType.ListBindValueProperty);
                                // The bound value is converted to text because the overload
                                // compares string codes.
                                result += OnAssetTypeChanged(Welririx.Core.Converter.CastToString(val));
                            }
                        }
                    }
                }
            }// end page view if
            else if (Page.ViewPage == "FailureDefinitionViewer.aspx")
            {
                // The grid is filled before the base InitialLoad runs; both results are
                // accumulated with +=.
                result = OnLoadAssetTypeGrid();
                #region Set the enabled state of buttons
                result += base.InitialLoad();
                #endregion
            }
            return result;
        }

        /// <summary>
        /// Sets the default values for the Applet
        /// Should be overridden in every sub-class
        /// </summary>
        /// <returns>Result object</returns>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            // Base defaults run first; if they fail no components are registered, and the handlers
            // that null-check their GetByID lookups then skip their work.
            result = base.SetDefaultValues();
            if (result.IsSuccess)
            {
                // Add objects to comp collection
                // Failure
                IFailure failure = (IFailure)NewComponent("Welririx.AssetManagement.Failure");
                if (failure != null)
                {
                    failure.ProcessCollectionsRecursively = true;
                    // Registered under the key constant that every other method uses to fetch the
                    // failure.
                    CompList.Add(failure, m_FAILURE);
                }
                // AssetFailure
                IAssetFailure assetfail = (IAssetFailure)NewComponent("Welririx.AssetManagement.AssetFailure");
                if (assetfail != null)
                {
                    CompList.Add(assetfail, m_ASSETFAIL);
                }
                // AssetType Collection
                IAssetTypeCollection assetTypes = (IAssetTypeCollection)NewComponent("Welririx.AssetManagement.AssetTypeCollection");
                if (assetTypes != null)
                {
                    // The collection is loaded once here and kept in CompList, so InitialLoad
                    // reads it without loading again.
                    assetTypes.Load();
                    CompList.Add(assetTypes, m_ASSETTYPE);
                }
            } // if basestuffs right
            return result;
        }

        /// <summary>
        /// Class should override this method to clear the states it has used	
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Removes the add/update flag written by OnAssetTypeAdd and OnAssetTypeUpd along with
            // the base state.
            ClearStateValue(m_ISASSETADD);
		}

        #endregion

        #region Control Events
        /// <summary>
        /// See Info_Applet 'NextButtonClicked'
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="val">any parameters passed back from opened windows</param>
        /// <param name="windowClosed">flag to indicate the window has closed, typically when Ok/Cancel</param>
        /// <returns>Result object</returns>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;
            // The base step runs first and the grid is rebuilt afterwards, so it reflects whatever
            // failure the base step leaves in the component list.
            result = base.InfoNextButtonClicked(val, windowClosed);
            result += OnLoadAssetTypeGrid();
            return result;
        }
        /// <summary>
        /// See Info_Applet 'PreviousButtonClicked'
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="val">any parameters passed back from opened windows</param>
        /// <param name="windowClosed">flag to indicate the window has closed, typically when Ok/Cancel</param>
        /// <returns>Result object</returns>
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;
            // Same order as the next button: base step first, then the grid is rebuilt from the
            // failure in the component list.
            result = base.InfoPreviousButtonClicked(val, windowClosed);
            result += OnLoadAssetTypeGrid();
            return result;
        }

        /// <summary>
        /// Load the AssetType Grid.
        /// </summary>
        /// <returns>Result object</returns>
        public Result OnLoadAssetTypeGrid()
        {
            // Builds a fresh table from the failure's current AssetFailures on every call, so a
            // caller must reload the failure first for saved changes to appear, as OnSaveAssetType
            // does.
            Result result = Result.Success;
            IFailure failure = CompList.GetByID(m_FAILURE) as IFailure;
            if (failure != null)
            {
                // A GridState value in the control means the grid already has posted state; it is
                // cleared and refilled below, otherwise the table goes straight into the grid
                // control.
                GridState gridState = GetControlValue("gAssetType") as GridState;

                // Column names match the grid's column IDs, and the values added per row must
                // follow this column order.
                System.Data.DataTable dataTable = new System.Data.DataTable();
                dataTable.Columns.Add("gcAssetType", typeof(string)); // assettype
                dataTable.Columns.Add("gcUnitType", typeof(string)); // unittype
                dataTable.Columns.Add("gcFeatureType", typeof(string)); // feature type
                dataTable.Columns.Add("gcFeature", typeof(string)); // feature type Code
                dataTable.Columns.Add("gcAssetFailureKey", typeof(int)); // key
                string FeatureType = "";
                string FeatureCode = "";
                // Loop through Asset Failures
                foreach (IAssetFailure af in failure.AssetFailures)
                {
                    // Reset per row so an unmatched feature type or a failed lookup leaves blank
                    // cells instead of the previous row's values.
                    FeatureType = "";
                    FeatureCode = "";
                    // The feature type label is a localized string and the code comes from loading
                    // the roadway feature by its stored key; non-roadway asset failures match no
                    // case and keep both cells blank.
                    switch (af.AssetFeatureType)
                    {
                        case (LinearFeatureType.RoadwayElement):
                            result += LoadLocalString(ref FeatureType, "LinearTypeElement");
                            IElementType element = NewComponent("Welririx.AssetManagement.Roadway.ElementType") as IElementType;
                            if (element != null)
                            {
                                element.ElementKey = af.AssetFeature;
                                result = element.LoadByKey();
                                // The code is shown only when the lookup succeeds and finds a row;
                                // otherwise the cell stays blank.
                                if (result.IsSuccess && !result.IsNoDataFound)
                                {
                                    FeatureCode = element.Code;
                                }
                            }
                            break;
                        case (LinearFeatureType.RoadwayLane):
                            result += LoadLocalString(ref FeatureType, "LinearTypeLane");
                            ILaneType lane = NewComponent("Welririx.AssetManagement.Roadway.LaneType") as ILaneType;
                            if (lane != null)
                            {
                                lane.LaneKey = af.AssetFeature;
                                result = lane.LoadByKey();
                                if (result.IsSuccess && !result.IsNoDataFound)
                                {
                                    FeatureCode = lane.Code;
                                }
                            }
                            break;
                        case (LinearFeatureType.RoadwayMarking):
                            result += LoadLocalString(ref FeatureType, "LinearTypeMarking");
                            IMarkingType marking = NewComponent("Welririx.AssetManagement.Roadway.MarkingType") as IMarkingType;
                            if (marking != null)
                            {
                                marking.MarkingKey = af.AssetFeature;
                                result = marking.LoadByKey();
                                if (result.IsSuccess && !result.IsNoDataFound)
                                {
                                    FeatureCode = marking.Code;
                                }
                            }
                            break;
                    }
                    // Add a new row to the collection, with data
                    {
                        // Values go in the declared column order: asset type description, unit
                        // type, feature label, feature code and the asset failure key that
                        // OnAssetTypeUpd later receives.
                        dataTable.Rows.Add(
                            af.AssetType.Description,
                            af.UnitType,
                            FeatureType,
                            FeatureCode,
                            af.FailureAssetKey
                            );
                    }
                } // eof foreach
                // Hand LUW control
                if (gridState == null)
                {
                    // With no posted state the data is added directly to the grid control, if the
                    // control is found.
                    Welririx.UI.Web.Controls.Grid gAssetType = (Welririx.UI.Web.Controls.Grid)FindControl("gAssetType");
                    if (gAssetType != null)
                    {
                        gAssetType.AddData(dataTable, false);
                    }
                }
                else if (gridState != null)
                {
                    // Existing rows are cleared first so repeated calls do not append the same
                    // asset failures again.
                    gridState.ClearData();
                    gridState.AddData(dataTable, false);
                }
            } // eof if failure true
            return result;
        }
        /// <summary>
        /// Success calling AssetTypeDefinition Add page
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <returns>Result object</returns>
        public Result OnAssetTypeAdd()
        {
            Result result = Result.Success;
            // The flag is saved before the modal page opens so OnSaveAssetType, running on that
            // page, adds instead of updating.
            SaveStateValue(m_ISASSETADD, true);
            IAssetFailure assetfail = CompList.GetByID(m_ASSETFAIL) as IAssetFailure;
            if (assetfail != null)
            { // clear failure, then open
                // The shared buffer is cleared so the add page does not start with the last edited
                // asset failure's values.
                assetfail.Clear();
                // The modal opens only when the buffer component exists; otherwise success is
                // returned with no window.
                result = OpenModalWindow(this.PagePath + "/AssetTypeDefinition.aspx", 640, 480, "Add Asset Type");
            }
            return result;
        }
        /// <summary>
        /// Success calling AssetTypeDefinition Upd page
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="AssetFailureKey">the AssetFailure.Key to edit</param>
        /// <returns>Result object</returns>
        public Result OnAssetTypeUpd(int AssetFailureKey)
        {
            Result result = Result.Success;
            // False tells OnSaveAssetType to update the row loaded below instead of adding one.
            SaveStateValue(m_ISASSETADD, false);
            IAssetFailure assetfail = CompList.GetByID(m_ASSETFAIL) as IAssetFailure;
            if (assetfail != null)
            {
                // The buffer is loaded by the grid row's key so the modal page's InitialLoad can
                // restore its type and feature fields.
                assetfail.FailureAssetKey = AssetFailureKey;
                result = assetfail.LoadByKey();
                // A failed load opens no window and returns the load result.
                if (result.IsSuccess)
                {
                    result = OpenModalWindow(this.PagePath + "/AssetTypeDefinition.aspx", 640, 480, "Update Asset Type");
                }
            }
            return result;
        }

        /// <summary>
        /// Save the current AssetType to sasset failure
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <returns>Result object</returns>
        public Result OnSaveAssetType()
        {
            Result result = Result.Success;
            // Reads the flag written by OnAssetTypeAdd or OnAssetTypeUpd, so one of them must have
            // run before this save.
            bool isAdd = (bool)GetStateValue(m_ISASSETADD);
            IAssetFailure assetfail = CompList.GetByID(m_ASSETFAIL) as IAssetFailure;
            IFailure failure = CompList.GetByID(m_FAILURE) as IFailure;
            if (assetfail != null && failure != null)
            {
                // Validation runs first because it writes the looked-up feature key into the
                // buffer, and the duplicate check below compares that key.
                if (IsValidFeatureType())
                {
                    // For roadway types the ddbRWType text maps to a feature type; any other text
                    // leaves the buffer's feature type unchanged.
                    if (assetfail.AssetType.AssetType == (int)Welririx.Core.AssetType.Roadway)
                    {
                        string roadwaytype = GetControlValue("ddbRWType") as string;
                        switch (roadwaytype)
                        {
                            case ("Element"):
                                assetfail.AssetFeatureType = LinearFeatureType.RoadwayElement;
                                break;
                            case ("Lane"):
                                assetfail.AssetFeatureType = LinearFeatureType.RoadwayLane;
                                break;
                            case ("Marking"):
                                assetfail.AssetFeatureType = LinearFeatureType.RoadwayMarking;
                                break;
                        }
                    }
                    if (isAdd)
                    {
                        // Duplicates are tested against the failure's loaded AssetFailures
                        // collection, not by a separate lookup.
                        if (!IsDuplicateAssetType())
                        {
                            // A new asset failure is linked to the viewed failure's key before it
                            // is added.
                            assetfail.FailureDefinition.FailureDefinitionKey = failure.FailureDefinitionKey;
                            result = assetfail.AddAssetFailure();
                            if (result.IsSuccess)
                            {
                                // The failure is reloaded after a successful write so the rebuilt
                                // grid sees the changed collection; the modal view then closes,
                                // naming OnLoadAssetTypeGrid.
                                result = failure.LoadByKey();
                                CloseModalView("OnLoadAssetTypeGrid");
                            }
                        }
                        else
                        { // failed validation
                            // The localized message replaces the key text in DefRef and is shown
                            // on the asset-type dropdown; the modal stays open for correction.
                            string DefRef = "DuplicateEntryFound";
                            result += this.LoadLocalString(ref DefRef, "DuplicateEntryFound");
                            result = SetValidationMessage("ddbAssetType", DefRef);
                        }
                    }
                    else
                    {
                        if (!IsDuplicateAssetType())
                        {
                            // Update writes the buffer as loaded and edited; on success the same
                            // reload and close follow as for add.
                            result = assetfail.UpdateAssetFailure();
                            if (result.IsSuccess)
                            {
                                result = failure.LoadByKey();
                                CloseModalView("OnLoadAssetTypeGrid");
                            }
                        }
                        else
                        { // failed validation
                            string DefRef = "DuplicateEntryFound";
                            result += this.LoadLocalString(ref DefRef, "DuplicateEntryFound");
                            result = SetValidationMessage("ddbAssetType", DefRef);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Cancel the current AssetType
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <returns>Result object</returns>
        public Result OnCancelAssetType()
        {
            Result result = Result.Success;
            // Closes without saving, still naming OnLoadAssetTypeGrid; the buffer keeps the
            // entered values until the next add clears it or an update reloads it.
            result = CloseModalView("OnLoadAssetTypeGrid");
            return result;
        }

        /// <summary>
        /// Returns true unless a roadway feature code is entered that cannot be found for the
        /// selected roadway type; on a match it stores that feature's key in the buffer as a side
        /// effect.
        /// </summary>
        private bool IsValidFeatureType()
        {
            Result result = Result.Success;
            bool isValid = true;
            IAssetFailure assetfail = CompList.GetByID(m_ASSETFAIL) as IAssetFailure;
            if (assetfail != null)
            {
                String assettype = (string)GetControlValue("ddbAssetType");
                // The dropdown value is compared to the Roadway enum value as text; non-roadway
                // types and an empty feature code pass without any lookup.
                if (assettype == ((int)Welririx.Core.AssetType.Roadway).ToString())
                {
                    string Code = (string)GetControlValue("ebFeature");
                    if (Code != null && Code.Length > 0)
                    {
                        string roadwaytype = GetControlValue("ddbRWType") as string;
                        // A ddbRWType value outside the three cases passes validation without
                        // writing a key.
                        switch (roadwaytype)
                        {
                            case ("Element"):
                                IElementType element = (IElementType)NewComponent("Welririx.AssetManagement.Roadway.ElementType");
                                if (element != null)
                                {
                                    element.Code = Code;
                                    // Loaded by the code just set, the reverse of the key lookups
                                    // in InitialLoad and the grid.
                                    result = element.LoadByID();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        assetfail.AssetFeature = element.ElementKey;
                                    }
                                    else
                                    {
                                        // A code with no match flags ebFeature with a localized
                                        // message and returns false, so OnSaveAssetType saves
                                        // nothing.
                                        isValid = false;
                                        string DefRef = "InvalidElementType";
                                        result += this.LoadLocalString(ref DefRef, "InvalidElementType");
                                        SetValidationMessage("ebFeature", DefRef);
                                    }
                                }
                                break;
                            case ("Lane"):
                                ILaneType lane = (ILaneType)NewComponent("Welririx.AssetManagement.Roadway.LaneType");
                                if (lane != null)
                                {
                                    lane.Code = Code;
                                    // Same lookup by code as for elements, writing the lane key on
                                    // a match.
                                    result = lane.LoadByID();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        assetfail.AssetFeature = lane.LaneKey;
                                    }
                                    else
                                    {
                                        isValid = false;
                                        string DefRef = "InvalidLaneType";
                                        result += this.LoadLocalString(ref DefRef, "InvalidLaneType");
                                        SetValidationMessage("ebFeature", DefRef);
                                    }
                                }
                                break;
                            case ("Marking"):
                                IMarkingType marking = (IMarkingType)NewComponent("Welririx.AssetManagement.Roadway.MarkingType");
                                if (marking != null)
                                {
                                    marking.Code = Code;
                                    // Same lookup by code as for elements, writing the marking key
                                    // on a match.
                                    result = marking.LoadByID();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        assetfail.AssetFeature = marking.MarkingKey;
                                    }
                                    else
                                    {
                                        isValid = false;
                                        string DefRef = "InvalidMarkingType";
                                        result += this.LoadLocalString(ref DefRef, "InvalidMarkingType");
                                        SetValidationMessage("ebFeature", DefRef);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// True when another asset failure on the loaded failure has the same asset type, unit
        /// type, feature type and feature; the entry whose key equals the buffer's is ignored, so
        /// saving a row unchanged is not a duplicate.
        /// </summary>
        private bool IsDuplicateAssetType()
        {
            bool Duplicate = false;
            IFailure failure = CompList.GetByID(m_FAILURE) as IFailure;
            IAssetFailure currAT = CompList.GetByID(m_ASSETFAIL) as IAssetFailure;
            if (failure != null && currAT != null)
            {
                foreach (IAssetFailure assetfail in failure.AssetFailures)
                {
                    if (assetfail.AssetType.AssetType == currAT.AssetType.AssetType &&
                        assetfail.UnitType == currAT.UnitType &&
                        assetfail.AssetFeatureType == currAT.AssetFeatureType &&
                        assetfail.AssetFeature == currAT.AssetFeature)
                    {
                        // E.g. editing key 42 so it matches every value of key 17 finds 17 and
                        // reports a duplicate, while matching only itself at 42 does not.
                        if (assetfail.FailureAssetKey != currAT.FailureAssetKey)
                        {
                            Duplicate = true;
                            break;
                        }
                    }
                }
            }
            return Duplicate;
        }
        /// <summary>
        /// called when the Asset Type dropdown changes
        /// </summary>
        /// <returns>Result object</returns>
        public Result OnAssetTypeChanged()
        {
            Result result = Result.Success;
            // Reads the dropdown's current value and hands it to the overload, which InitialLoad
            // also calls directly.
            string sType = (string)GetControlValue("ddbAssetType");
            result = OnAssetTypeChanged(sType);
            return result;
        }

        /// <summary>
        /// Provides logic to show / hide data fields based upon asset type selected
        /// </summary>
        /// <param name="sTypeCode"></param>
        /// <returns></returns>
        public Result OnAssetTypeChanged(string sTypeCode)
        {
            Result result = Result.Success;
            IAssetFailure assetfail = CompList.GetByID(m_ASSETFAIL) as IAssetFailure;
            if (assetfail != null)
            {
                // Null, empty or "1" hide all four fields; any other code shows ebUnitType for
                // non-roadway types, or ddbRWType and ebFeature for roadway. ddbRLType is hidden
                // in every branch.
                if (sTypeCode != null && sTypeCode != "" && sTypeCode != "1")
                {
                    {
                        if (sTypeCode == ((int)Welririx.Core.AssetType.Roadway).ToString())
                        {
                            result += base.SetControlAttribute("ebUnitType", "Visible", false);
                            result += base.SetControlAttribute("ddbRWType", "Visible", true);
                            result += base.SetControlAttribute("ddbRLType", "Visible", false);
                            result += base.SetControlAttribute("ebFeature", "Visible", true);
                        }
                        else
                        {
                            result += base.SetControlAttribute("ebUnitType", "Visible", true);
                            result += base.SetControlAttribute("ddbRWType", "Visible", false);
                            result += base.SetControlAttribute("ddbRLType", "Visible", false);
                            result += base.SetControlAttribute("ebFeature", "Visible", false);
                        }
                    }
                }
                else
                {
                    result += base.SetControlAttribute("ebUnitType", "Visible", false);
                    result += base.SetControlAttribute("ddbRWType", "Visible", false);
                    result += base.SetControlAttribute("ddbRLType", "Visible", false);
                    result += base.SetControlAttribute("ebFeature", "Visible", false);
                }
            }
            return result;
        }

        /// <summary>
        /// Show the Unit Types
        /// </summary>
        /// <returns>Result object</returns>
        public Result UnitTypePopup()
        {
            Result result = Result.Success;
            // An empty selection opens no popup and returns success.
            string assettypeCode = GetControlValContaining<string>("ddbAssetType");
            if (!string.IsNullOrEmpty(assettypeCode))
            {
                IAssetType assettype = NewComponent<IAssetType>();
                assettype.AssetType = Converter.CastToInt(assettypeCode);
                // Non-system types go to the agency popup; system types open a generic search
                // chosen by component.
                if (!assettype.IsSystemType())
                {
                    result += OpenAgencyAssetUnitTypePopup(assettype.AssetType);
                }
                else if (assettype.AssetType == (int)Welririx.Core.AssetType.Roadway)
                { // show the roadwaytype unit type (1/1/Y)
                    // Roadway searches the roadway component's RoadwayType field, with
                    // ReturnFromUnitTypePopup receiving the selection.
                    result += OpenGenericSearchWindow(new EventDelegate(ReturnFromUnitTypePopup), true, true,
                    "Welririx.AssetManagement.Roadway.Roadway", "Roadway.RoadwayDefinition.RoadwayType");
                }
                else
                {
                    string moniker = BaseClassUtil.GetAssetMonikerFromTypeCode(assettype.AssetType);
                    // The component name is the text after the last dot, e.g. A.B.Sign gives Sign
                    // and the search field Sign.UnitType.Code; a moniker with no dot gives
                    // LastIndexOf -1, so the whole moniker is used.
                    string componentSection = moniker.Substring(moniker.LastIndexOf(".") + 1);    // component name
                    result += OpenGenericSearchWindow(new EventDelegate(ReturnFromUnitTypePopup), true, true,
                        moniker,
                        componentSection + ".UnitType.Code");
                }
            }
            return result;
        }

        /// <summary>
        /// Handle return from Unit Type Popup.
        /// </summary>
        /// <param name="parameters">Parameters passed from popup window</param>
        /// <returns>Result object</returns>
        public Result ReturnFromUnitTypePopup(params object[] parameters)
        {
            Result result = Result.Success;
            if (parameters != null && parameters.Length > 0)
            {
                // The first parameter is taken as the popup's GridState; the Code cell of its
                // first selected row fills ebUnitType, and no selection leaves the field
                // unchanged.
                GridState state = (GridState)parameters[0];
                if (state.SelectedRows.Count > 0)
                {
                    result += SetControlValue("ebUnitType", state.SelectedRows[0].Cells.GetByInternalColumnID("Code").Value.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Open Agency Defined Unit Type Popup
        /// </summary>
        /// <param name="assetType">Asset type code</param>
        /// <returns>Result object</returns>
        public Result OpenAgencyAssetUnitTypePopup(int assetType)
        {
            Result result = Result.Success;
            // The current text of the control that raised the event is passed to the child applet
            // along with the asset type.
            string txtEntry = (string)GetControlValue(VContext.SourceID);
            string childApplet = "Welririx.AssetManagement.AgencyDefined.AgencyUnitTypePopupApplet";
            // OnAgencyAssetUnitTypePopupClosed receives the popup's return values.
            EventDelegate doneDelegate = new EventDelegate(OnAgencyAssetUnitTypePopupClosed);
            result = CallChildApplet(childApplet, doneDelegate, assetType, txtEntry);
            return result;
        }

        /// <summary>
        ///	OnAgencyAssetUnitTypePopupClosed
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <returns>Result object</returns>
        public Result OnAgencyAssetUnitTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;

            if (val != null && val.Length > 0)
            {
                // The first returned value, as text, fills the unit type field; no values leave it
                // unchanged.
                result += SetControlValueContaining("ebUnitType", val[0].ToString());
            }

            return result;
        }
        /// <summary>
        /// Show the Feature Types
        /// </summary>
        /// <returns>Result object</returns>
        public Result OnFeaturePopup()
        {
            Result result = Result.Success;
            string assettype = (string)GetControlValue("ddbAssetType");
            // Only roadway types open a feature popup, chosen by ddbRWType; other types or an
            // unmatched roadway type return success with no popup.
            if (assettype == ((int)Welririx.Core.AssetType.Roadway).ToString())
            {
                string roadwaytype = GetControlValue("ddbRWType") as string;
                switch (roadwaytype)
                {
                    case ("Element"):
                        result = CallChildApplet("Welririx.AssetManagement.Roadway.ElementTypePopupApplet", new EventDelegate(ElementTypePopupClosed));
                        break;
                    case ("Lane"):
                        result = CallChildApplet("Welririx.AssetManagement.Roadway.LaneTypePopupApplet", new EventDelegate(LaneTypePopupClosed));
                        break;
                    case ("Marking"):
                        result = CallChildApplet("Welririx.AssetManagement.Roadway.MarkingTypePopupApplet", new EventDelegate(MarkingTypePopupClosed));
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Save MarkingType
        /// </summary>
        /// <param name="val"></param>
        /// <returns>Result object</returns>
        public Result MarkingTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;
            IMarkingType Marking = (IMarkingType)this.NewComponent("Welririx.AssetManagement.Roadway.MarkingType");
            // The first returned value is taken as the marking key; with no values key 1 is loaded
            // instead.
            if (val.Length > 0)
            {
                Marking.MarkingKey = (int)val[0];
            }
            else
            {
                Marking.MarkingKey = 1;
            }
            // The loaded marking's code fills ebFeature, and only the field-setting result is
            // returned.
            result = Marking.LoadByKey();
            result = SetControlValue("ebFeature", Marking.Code);
            return result;
        }
        /// <summary>
        /// Save ElementType
        /// </summary>
        /// <param name="val"></param>
        /// <returns>Result object</returns>
        public Result ElementTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;
            IElementType Element = (IElementType)this.NewComponent("Welririx.AssetManagement.Roadway.ElementType");
            // Same pattern as MarkingTypePopupClosed: the first returned value is the element key,
            // else key 1, and the loaded code fills ebFeature.
            if (val.Length > 0)
            {
                Element.ElementKey = (int)val[0];
            }
            else
            {
                Element.ElementKey = 1;
            }
            result = Element.LoadByKey();
            result = SetControlValue("ebFeature", Element.Code);
            return result;
        }
        /// <summary>
        /// Save LaneType
        /// </summary>
        /// <param name="val"></param>
        /// <returns>Result object</returns>
        public Result LaneTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;
            ILaneType Lane = (ILaneType)this.NewComponent("Welririx.AssetManagement.Roadway.LaneType");
            // Same pattern as MarkingTypePopupClosed: the first returned value is the lane key,
            // else key 1, and the loaded code fills ebFeature.
            if (val.Length > 0)
            {
                Lane.LaneKey = (int)val[0];
            }
            else
            {
                Lane.LaneKey = 1;
            }
            result = Lane.LoadByKey();
            result = SetControlValue("ebFeature", Lane.Code);
            return result;
        }

        /// <summary>
        /// Informs if the given Failure code already exists in the database.
        /// </summary>
        /// <param name="Code">The failure code to be checked</param>
        /// <returns>Boolean informing whether the code was found or not</returns>
        protected bool DoesFailCodeExist(string Code)
        {
            Result result = Result.Success;
            IFailure failure = (IFailure)NewComponent("Welririx.AssetManagement.Failure");
            failure.Failure = Code;
            // Any load result other than no-data counts as existing, so a failed load also reports
            // true.
            result = failure.LoadByID();
            return !result.IsNoDataFound;
        }

        /// <summary>
        /// Informs if the given Failure code already exists in the database, excluding the given
        /// key.
        /// </summary>
        /// <param name="Code">The failure code to be checked</param>
        /// <param name="key">The key that should be excluded in the checks</param>
        /// <returns>Boolean informing whether the code was found or not</returns>
        protected bool DoesFailCodeExist(string Code, int key)
        {
            Result result = Result.Success;
            bool IsFound = false;
            IFailure failure = (IFailure)NewComponent("Welririx.AssetManagement.Failure");
            failure.Failure = Code;
            result = failure.LoadByID();
            // Found only when the load succeeds with a row whose key differs from key, so a
            // record's own code does not count; e.g. saving failure 5 with a code held by failure
            // 9 reports true, while matching itself at 5 reports false.
            if (result.IsSuccess && !result.IsNoDataFound && failure.FailureDefinitionKey != key)
            {
                IsFound = true;
            }

            return IsFound;
        }
        /// <summary>
        /// Applies the Save rule, and if necessary adds the new failure to the collection of known ones
        /// </summary>
        /// <returns></returns>
        public Result OnSaveFailure()
        {
            Result result = Result.Success;
            IFailure failure = CompList.GetByID(m_FAILURE) as IFailure;
            if (failure != null)
            {
                // Uniqueness is checked excluding the failure's own key, so an existing failure
                // saved with its unchanged code passes.
                if (!DoesFailCodeExist(failure.Failure, failure.FailureDefinitionKey))
                {
                    // HasAssets is set from the collection count before the update, e.g. 3 asset
                    // failures set it true and 0 set it false.
                    if (failure.AssetFailures.Count > 0)
                    {
                        failure.HasAssets = true;
                    }
                    else
                    {
                        failure.HasAssets = false;
                    }
                    // The default update rule performs the save, and its result is returned.
                    result = DefaultUpdateRule();
                }
                else
                {   // Set a validation message on the failure code text box
                    // A code already used by another failure is reported on ebFailCode with a
                    // localized message, and nothing is saved.
                    string DefRef = "FailureCodeExists";
                    result += this.LoadLocalString(ref DefRef, "FailureCodeExists");
                    SetValidationMessage("ebFailCode", DefRef);
                }
            }
            return result;
        }
		#endregion
    }// eof class
}// eof namespace
