/*
 * Wraps four native keychain functions that save, load, delete and clear string entries. Each
 * wrapper calls into native code only on iOS players. On other platforms the writes do nothing and
 * the load returns an empty string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace SelbeRix.Utils
{
    public static class KeyChainUtils
    {
        /// <summary>
        /// "__Internal" binds to native code linked into the iOS app itself, which is why the
        /// wrappers call these functions only on RuntimePlatform.IPhonePlayer.
        /// </summary>
        [DllImport ("__Internal")]
        private static extern void _SaveKeychain (string keychainKey, string keychainValue);
 
        [DllImport ("__Internal")]
        private static extern string _LoadKeychain (string keychainKey);
        
        [DllImport ("__Internal")]
        private static extern void _DeleteKeychain(string keychainKey);
        
        [DllImport ("__Internal")]
        private static extern void _ClearKeychain();
        
        public static void SaveKeychain(string keychainKey, string keychainValue)
        {
            // Without this guard, calling the extern on platforms that lack the native symbol
            // would fail when it is called.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _SaveKeychain(keychainKey, keychainValue);
            }
        }
        
        public static string LoadKeychain(string keychainKey)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return _LoadKeychain(keychainKey);
            }
            
            // An empty string is the fixed result everywhere except iOS, whatever the key.
            return "";
        }
        
        public static void DeleteKeychain (string keychainKey)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _DeleteKeychain(keychainKey);
            }
        }
         
        public static void ClearKeychain ()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _ClearKeychain();
            }
        }
    }
}
