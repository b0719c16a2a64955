/*
 * Holds four dialog controllers of one type, used for confirm, inform, buy and unlock prompts.
 */
using System;

[Serializable]
public struct UIDialogs
{
    public ConfirmationDialogController confirmation;
    public ConfirmationDialogController information;
    public ConfirmationDialogController buyConfirmation;
    public ConfirmationDialogController unlockConfirmation;
}
