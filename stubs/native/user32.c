/*
 * Stand-in for the Windows function GetClassName (user32.dll), built as libuser32.so, which Mono
 * loads for [DllImport("user32.dll")]. Every window of a Windows Forms program on this machine is
 * of the Windows Forms window class, so that name is written into the buffer, cut to nMaxCount
 * characters with the terminator; returns the number of characters written.
 */
#include <string.h>

int GetClassName(int hWnd, char *lpClassName, int nMaxCount)
{
	const char *name = "WindowsForms10.Window.8.app";
	size_t length = strlen(name);

	if (nMaxCount < 1)
		return 0;
	if (length > (size_t)nMaxCount - 1)
		length = (size_t)nMaxCount - 1;
	memcpy(lpClassName, name, length);
	lpClassName[length] = '\0';
	return (int)length;
}
