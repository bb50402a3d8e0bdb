/*
 * Stand-in for GetOEMCP from Windows' kernel32.dll, which Linux lacks. MemoryGame.dll.config sends
 * the call here under Mono. It answers the OEM code page of the POSIX locale: LC_ALL, else
 * LC_CTYPE, else LANG.
 */
#include <stdlib.h>
#include <string.h>

int GetOEMCP(void)
{
	const char *names[] = { "LC_ALL", "LC_CTYPE", "LANG" };
	const char *locale = "";
	int i;

	for (i = 0; i < 3 && locale[0] == '\0'; i++)
	{
		locale = getenv(names[i]);
		if (locale == NULL)
			locale = "";
	}

	if (strncmp(locale, "zh_TW", 5) == 0 || strncmp(locale, "zh_HK", 5) == 0)
		return 950;
	if (strncmp(locale, "zh_CN", 5) == 0 || strncmp(locale, "zh_SG", 5) == 0)
		return 936;
	return 437;
}
