namespace ImsPosLibrary.Helpers
{
    /// <summary>
    /// The mode a screen is in, which decides the buttons it enables (BaseViewModel.SetAction).
    /// There are four modes: Init (nothing open), New (entering a new record), Edit (the record
    /// on screen is chosen for changing, or being changed) and View (a record is shown or
    /// selected). The screens name them in many ways, so every other name is another name of one
    /// of the four.
    /// </summary>
    public enum ButtonAction
    {
        Init,
        New,
        Edit,
        View,

        // Other names of Init: the screen is cleared or has just been saved.
        None = Init,
        NONE = Init,
        Nothing = Init,
        ActionNull = Init,
        Undo = Init,
        UNDO = Init,
        Cancel = Init,
        CancelClosePage = Init,
        Default = Init,
        Normal = Init,
        FormLoad = Init,
        Refresh = Init,
        Close = Init,
        SuccessfullySaveOrUpdate = Init,

        // Other names of New.
        NEW = New,
        Add = New,
        AddNew = New,
        AllowNew = New,
        Create = New,
        ForNew = New,
        NewMode = New,
        VoucherNew = New,
        CounterToView = New,

        // Other names of Edit: the record on screen is chosen for changing or being changed.
        EDIT = Edit,
        ActionEdit = Edit,
        AllowEdit = Edit,
        AtEdit = Edit,
        EditMode = Edit,
        Modify = Edit,
        Update = Edit,
        UPDATE = Edit,
        VoucherEdit = Edit,
        EditWithOld_DeleteAndAdd = Edit,
        Change = Edit,
        Save = Edit,
        SAVE = Edit,
        ViewToModify = Edit,
        Requery = Edit,
        LineRemoved = Edit,

        // Other names of View: a record is loaded or selected, and may be edited or deleted.
        Load = View,
        LoadRecord = View,
        LoadVoucher = View,
        Loaded = View,
        BeginView = View,
        VoucherView = View,
        OnTran_Mode = View,
        Selected = View,
        Delete = View
    }
}
