// The iOS side of KeyChainUtils: Unity compiles this file into the iOS build, where
// KeyChainUtils.cs calls it through [DllImport("__Internal")]. Each key is a generic-password
// item of this app, with the app's bundle identifier as its service and the key as its account.
#import <Foundation/Foundation.h>
#import <Security/Security.h>

static NSMutableDictionary *KeychainQuery(const char *keychainKey)
{
    NSMutableDictionary *query = [NSMutableDictionary dictionary];
    query[(__bridge id)kSecClass] = (__bridge id)kSecClassGenericPassword;
    query[(__bridge id)kSecAttrService] = [[NSBundle mainBundle] bundleIdentifier];
    // With no key the query matches every item of this app.
    if (keychainKey != NULL)
        query[(__bridge id)kSecAttrAccount] = [NSString stringWithUTF8String:keychainKey];
    return query;
}

extern "C"
{
    void _SaveKeychain(const char *keychainKey, const char *keychainValue)
    {
        NSMutableDictionary *query = KeychainQuery(keychainKey);
        // A value already stored under the key is replaced.
        SecItemDelete((__bridge CFDictionaryRef)query);
        query[(__bridge id)kSecValueData] = [[NSString stringWithUTF8String:keychainValue] dataUsingEncoding:NSUTF8StringEncoding];
        SecItemAdd((__bridge CFDictionaryRef)query, NULL);
    }

    const char *_LoadKeychain(const char *keychainKey)
    {
        NSMutableDictionary *query = KeychainQuery(keychainKey);
        query[(__bridge id)kSecReturnData] = (__bridge id)kCFBooleanTrue;
        query[(__bridge id)kSecMatchLimit] = (__bridge id)kSecMatchLimitOne;
        CFTypeRef result = NULL;
        // Unity's marshalling frees the returned string, so it is always newly allocated.
        if (SecItemCopyMatching((__bridge CFDictionaryRef)query, &result) != errSecSuccess || result == NULL)
            return strdup("");
        NSData *data = (__bridge NSData *)result;
        char *value = (char *)malloc(data.length + 1);
        memcpy(value, data.bytes, data.length);
        value[data.length] = '\0';
        CFRelease(result);
        return value;
    }

    void _DeleteKeychain(const char *keychainKey)
    {
        SecItemDelete((__bridge CFDictionaryRef)KeychainQuery(keychainKey));
    }

    void _ClearKeychain()
    {
        SecItemDelete((__bridge CFDictionaryRef)KeychainQuery(NULL));
    }
}
