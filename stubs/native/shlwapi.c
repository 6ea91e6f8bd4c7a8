/*
 * Stand-in for the Windows shell function PathCompactPathEx (shlwapi.dll), built as
 * libshlwapi.so, which Mono loads for [DllImport("shlwapi")]. Strings arrive as UTF-8.
 * It writes into pszOut a form of pszSrc that fits in cchMax characters with its terminator:
 * the whole path when it fits, else the start of the path, "...", and the last part with its
 * separator, else "..." and the end of the last part. Returns 1, or 0 when cchMax is below 1.
 */
#include <string.h>

int PathCompactPathEx(char *pszOut, const char *pszSrc, int cchMax, int dwFlags)
{
	size_t length = strlen(pszSrc), room, last, keep;
	const char *slash = strrchr(pszSrc, '/'), *backslash = strrchr(pszSrc, '\\');

	if (cchMax < 1)
		return 0;
	room = (size_t)cchMax - 1;
	if (length <= room)
	{
		memcpy(pszOut, pszSrc, length + 1);
		return 1;
	}
	if (backslash > slash)
		slash = backslash;
	last = slash ? length - (size_t)(slash - pszSrc) : length;
	if (last + 3 <= room)
	{
		keep = room - last - 3;
		memcpy(pszOut, pszSrc, keep);
		memcpy(pszOut + keep, "...", 3);
		memcpy(pszOut + keep + 3, pszSrc + length - last, last + 1);
	}
	else
	{
		keep = room < 3 ? 0 : room - 3;
		memcpy(pszOut, "...", room < 3 ? room : 3);
		memcpy(pszOut + (room < 3 ? room : 3), pszSrc + length - keep, keep + 1);
	}
	return 1;
}
