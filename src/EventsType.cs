/// <summary>
/// Parameterless callbacks, one for the confirm button click and one for cancel.
/// </summary>
public delegate void OnConfirmBtnClick();
public delegate void OnCancleBtnClick();
