/*
 * Stand-in for supereasy_inet2.dll, the maker's native online services (product registration,
 * start-up checks and the "My account", settings and help menu entries). It is a sign-in and
 * registration service, so it is not rebuilt: this plain stand-in exports every function that
 * Brivelin/PrilaZo/Win32/AshInet2Api.cs declares, so that the program runs.
 *
 * - The setters keep the values they get; the start-up checks answer Ok.
 * - Each menu has a few fixed entries whose texts come back as wide strings that the caller
 *   frees with ainet_FreeWideString; they have no image.
 * - A menu entry does nothing (NothingToDo); register and buy answer Aborted.
 * - The registration manager refuses to start, no registration is accepted and the product is
 *   never a full version.
 *
 * Build (32-bit, __stdcall exports without decoration):
 *   i686-w64-mingw32-gcc -shared -O2 -static-libgcc -o supereasy_inet2.dll supereasy_inet2.c -Wl,--kill-at
 */
#include <stdlib.h>
#include <string.h>
#include <wchar.h>

#define AINET_API __declspec(dllexport) __stdcall

#define AINET_API_VERSION 2
#define AINET_FALSE 0
#define AINET_TRUE 1

/* AinetResult */
#define AINET_RESULT_OK 0
#define AINET_RESULT_NOTHING_TO_DO 2
#define AINET_RESULT_ABORTED 4

/* AinetMenuType */
#define MENU_SETTINGS 0
#define MENU_MY_ACCOUNT 1
#define MENU_HELP 2

/* AinetMenuID */
#define ID_SETTINGS_SERVICE_CHANNEL 1
#define ID_INET_BUY 2
#define ID_INET_MY_ACCOUNT 4
#define ID_HOMEPAGE 7
#define ID_SUPPORT 9
#define ID_ONLINE_UPDATES 11
#define ID_INET_REGISTER 12

typedef struct
{
    int nMenu;
    int nID;
    const wchar_t *sTextEnglish;
    const wchar_t *sTextGerman;
} MenuItem;

static const MenuItem s_menuItems[] =
{
    { MENU_SETTINGS, ID_SETTINGS_SERVICE_CHANNEL, L"Service channel", L"Servicekanal" },
    { MENU_MY_ACCOUNT, ID_INET_MY_ACCOUNT, L"My account", L"Mein Konto" },
    { MENU_MY_ACCOUNT, ID_INET_REGISTER, L"Register", L"Registrieren" },
    { MENU_MY_ACCOUNT, ID_INET_BUY, L"Buy", L"Kaufen" },
    { MENU_HELP, ID_HOMEPAGE, L"Homepage", L"Homepage" },
    { MENU_HELP, ID_SUPPORT, L"Support", L"Support" },
    { MENU_HELP, ID_ONLINE_UPDATES, L"Online updates", L"Online-Updates" }
};
#define MENU_ITEM_COUNT (int)(sizeof(s_menuItems) / sizeof(s_menuItems[0]))

/* the values handed in by the setters */
static int s_nOptions;
static wchar_t *s_sBaseFolder, *s_sProductID, *s_sProductVersion, *s_sProductName, *s_sProductLang;
static wchar_t *s_sRegistryKey, *s_sUserRegistryKey, *s_sRegisterRegistryKey, *s_sSystemRegistryKey;
static void *s_hRegistryKey, *s_hUserRegistryKey, *s_hRegisterRegistryKey, *s_hSystemRegistryKey;

static wchar_t *CopyString(const wchar_t *sValue)
{
    wchar_t *sCopy;
    size_t nLength = sValue ? wcslen(sValue) : 0;

    sCopy = (wchar_t *)malloc((nLength + 1) * sizeof(wchar_t));
    if (sCopy)
    {
        if (nLength)
            memcpy(sCopy, sValue, nLength * sizeof(wchar_t));
        sCopy[nLength] = 0;
    }
    return sCopy;
}

static void Keep(wchar_t **psTarget, const wchar_t *sValue)
{
    free(*psTarget);
    *psTarget = CopyString(sValue);
}

static void KeepKey(void **phTarget, wchar_t **psTarget, void *hBaseKey, const wchar_t *sKey)
{
    *phTarget = hBaseKey;
    Keep(psTarget, sKey);
}

/* the nIndex-th entry of a menu, NULL past its end */
static const MenuItem *FindMenuItem(int nMenu, int nIndex)
{
    int i;

    for (i = 0; i < MENU_ITEM_COUNT; i++)
    {
        if (s_menuItems[i].nMenu == nMenu && nIndex-- == 0)
            return &s_menuItems[i];
    }
    return NULL;
}

int AINET_API ainet_Init(int nVersion)
{
    return nVersion == AINET_API_VERSION ? AINET_TRUE : AINET_FALSE;
}

void AINET_API ainet_SetOption(int nOption, int bActivate)
{
    if (bActivate)
        s_nOptions |= nOption;
    else
        s_nOptions &= ~nOption;
}

void AINET_API ainet_SetBaseFolder(const wchar_t *sBaseFolder) { Keep(&s_sBaseFolder, sBaseFolder); }
void AINET_API ainet_SetProductID(const wchar_t *sProduct) { Keep(&s_sProductID, sProduct); }
void AINET_API ainet_SetProductVersion(const wchar_t *sVersion) { Keep(&s_sProductVersion, sVersion); }
void AINET_API ainet_SetProductName(const wchar_t *sName) { Keep(&s_sProductName, sName); }
void AINET_API ainet_SetProductLang(const wchar_t *sLang) { Keep(&s_sProductLang, sLang); }

void AINET_API ainet_SetRegistryKey(void *hBaseKey, const wchar_t *sKey) { KeepKey(&s_hRegistryKey, &s_sRegistryKey, hBaseKey, sKey); }
void AINET_API ainet_SetUserRegistryKey(void *hBaseKey, const wchar_t *sKey) { KeepKey(&s_hUserRegistryKey, &s_sUserRegistryKey, hBaseKey, sKey); }
void AINET_API ainet_SetRegisterRegistryKey(void *hBaseKey, const wchar_t *sKey) { KeepKey(&s_hRegisterRegistryKey, &s_sRegisterRegistryKey, hBaseKey, sKey); }
void AINET_API ainet_SetSystemRegistryKey(void *hBaseKey, const wchar_t *sKey) { KeepKey(&s_hSystemRegistryKey, &s_sSystemRegistryKey, hBaseKey, sKey); }

int AINET_API ainet_StartAllChecks(void *hParentWnd)
{
    return AINET_RESULT_OK;
}

/* No key or secret is known here: the registration manager never starts. */
int AINET_API ainet_InitRegistrationManager(const wchar_t *sSecret, const wchar_t *sKeyVersion, const wchar_t *sKeyID,
    const wchar_t *sVal1, const wchar_t *sVal2, const wchar_t *sVal3)
{
    return AINET_FALSE;
}

int AINET_API ainet_RegistrationManagerIsFullVersion(void)
{
    return AINET_FALSE;
}

int AINET_API ainet_GetMenuItemsCount(int nMenu)
{
    int nCount = 0;

    while (FindMenuItem(nMenu, nCount))
        nCount++;
    return nCount;
}

int AINET_API ainet_GetMenuItemsID(int nMenu, int nIndex)
{
    const MenuItem *pItem = FindMenuItem(nMenu, nIndex);

    return pItem ? pItem->nID : 0;
}

wchar_t * AINET_API ainet_GetMenuItemsText(int nMenu, int nIndex)
{
    const MenuItem *pItem = FindMenuItem(nMenu, nIndex);

    if (!pItem)
        return NULL;
    if (s_sProductLang && wcsncmp(s_sProductLang, L"de", 2) == 0)
        return CopyString(pItem->sTextGerman);
    return CopyString(pItem->sTextEnglish);
}

/* The entries have no image. */
void * AINET_API ainet_GetMenuItemsImage(int nMenu, int nIndex)
{
    return NULL;
}

wchar_t * AINET_API ainet_GetMenuItemsImagePNG(int nMenu, int nIndex)
{
    return NULL;
}

int AINET_API ainet_ProcessMenuItem(void *hParentWnd, int nID)
{
    if (nID == ID_INET_REGISTER || nID == ID_INET_BUY)
        return AINET_RESULT_ABORTED;
    return AINET_RESULT_NOTHING_TO_DO;
}

wchar_t * AINET_API ainet_GetProductDisplayVersion(const wchar_t *sVersion)
{
    return CopyString(sVersion);
}

void AINET_API ainet_FreeString(char *sBuffer)
{
    free(sBuffer);
}

void AINET_API ainet_FreeWideString(wchar_t *sBuffer)
{
    free(sBuffer);
}

void AINET_API ainet_Shutdown(void *hParentWnd)
{
}

void AINET_API ainet_Destroy(void)
{
    wchar_t **kept[] = { &s_sBaseFolder, &s_sProductID, &s_sProductVersion, &s_sProductName, &s_sProductLang,
        &s_sRegistryKey, &s_sUserRegistryKey, &s_sRegisterRegistryKey, &s_sSystemRegistryKey };
    size_t i;

    for (i = 0; i < sizeof(kept) / sizeof(kept[0]); i++)
    {
        free(*kept[i]);
        *kept[i] = NULL;
    }
}
