namespace ImsPosLibrary.Helpers
{
    /// <summary>
    /// The mode a screen is in, which decides the buttons it enables (BaseViewModel.SetAction).
    /// There are four modes: Init (nothing open), New (entering a new record), Edit (the record
    /// on screen is chosen for changing, or being changed) and View (a record is shown or
    /// selected). The screens name them in many ways: each name is a value of its own, which
    /// compares and prints as itself, and Mode() gives the one of the four it puts the screen in.
    /// </summary>
    public enum ButtonAction
    {
        Init,
        New,
        Edit,
        View,

        // Names of Init: the screen is cleared or has just been saved.
        None,
        NONE,
        Nothing,
        ActionNull,
        Undo,
        UNDO,
        Cancel,
        CancelClosePage,
        Default,
        Normal,
        FormLoad,
        Refresh,
        Close,
        SuccessfullySaveOrUpdate,

        // Names of New.
        NEW,
        Add,
        AddNew,
        AllowNew,
        Create,
        ForNew,
        NewMode,
        VoucherNew,
        CounterToView,

        // Names of Edit: the record on screen is chosen for changing or being changed.
        EDIT,
        ActionEdit,
        AllowEdit,
        AtEdit,
        EditMode,
        Modify,
        Update,
        UPDATE,
        VoucherEdit,
        EditWithOld_DeleteAndAdd,
        Change,
        Save,
        SAVE,
        ViewToModify,
        Requery,
        LineRemoved,

        // Names of View: a record is loaded or selected, and may be edited or deleted.
        Load,
        LoadRecord,
        LoadVoucher,
        Loaded,
        BeginView,
        VoucherView,
        OnTran_Mode,
        Selected,
        Delete
    }

    public static class ButtonActionModes
    {
        /// <summary>The mode (Init, New, Edit or View) the name puts the screen in.</summary>
        public static ButtonAction Mode(this ButtonAction action)
        {
            if (action <= ButtonAction.View)
                return action;
            if (action < ButtonAction.NEW)
                return ButtonAction.Init;
            if (action < ButtonAction.EDIT)
                return ButtonAction.New;
            return action < ButtonAction.Load ? ButtonAction.Edit : ButtonAction.View;
        }
    }
}
