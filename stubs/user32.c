/*
 * Stand-in for Windows' user32.dll (libuser32.so): HideCaret, ReleaseCapture and SendMessage as
 * CustomTextBoxNoCaret and CustomTitleBar declare them. Under Mono no Win32 window manager stands
 * behind them: they answer success and do nothing else.
 */
int HideCaret(void *hWnd)
{
    return 1;
}

int ReleaseCapture(void)
{
    return 1;
}

int SendMessage(void *hWnd, int msg, int wParam, int lParam)
{
    return 0;
}
