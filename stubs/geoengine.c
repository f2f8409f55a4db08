/* A stand-in for the engine and its SWIG wrapper: keeps each setting in memory. */
static struct { void *db; int symbol; char entry[64], value[1024]; } table[256];
static int used;

/* Copies src into n bytes at dst; 0 when it did not fit. */
static int copy(char *dst, const char *src, int n)
{
    int i = 0;
    for (; i < n - 1 && src[i]; i++)
        dst[i] = src[i];
    dst[i] = 0;
    return !src[i];
}

/* The setting's index, added if add is set; -1 if none. */
static int find(void *db, int symbol, const char *entry, int add)
{
    for (int i = 0; i < used; i++)
    {
        const char *a = table[i].entry, *b = entry;
        while (*a && *a == *b)
            a++, b++;
        if (table[i].db == db && table[i].symbol == symbol && *a == *b)
            return i;
    }
    if (!add || used == 256 || !copy(table[used].entry, entry, 64))
        return -1;
    table[used].db = db;
    table[used].symbol = symbol;
    return used++;
}

short QsSetRegSymbSetting_DBAAYAFPAUh_dbAAJPBD1AZ(void *db, int symbol, const char *entry, const char *value)
{
    int i = db ? find(db, symbol, entry, 1) : -1;
    return i < 0 || !copy(table[i].value, value, 1024);
}

short QDIRECT_sGetRegSymbSetting_DBAAYAFPAXHPBDPAPADHAZ(void *db, int symbol, const char *entry, char **setting, int settingLength)
{
    if (!db)
        return 1;
    int i = find(db, symbol, entry, 0);
    copy(*setting, i < 0 ? "" : table[i].value, settingLength);
    return 0;
}
