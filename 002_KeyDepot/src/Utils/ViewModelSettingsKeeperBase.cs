/*
 * A base view model whose properties keep their values under their own names in G.Sk, with each
 * name read from the call stack instead of being passed in. A getter calls a GetSkValue overload.
 * A setter calls the InvokeSkPropertyChanged overload that matches its type, which hands the value
 * to G.Sk.SetEntry and then raises InvokePropertyChanged. Both must be called directly from the
 * accessor, because GetPropertyName reads the frame two levels up.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using AbSettings;

namespace KeyDepot.Utils {
    public class ViewModelSettingsKeeperBase : ViewModelBase {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InvokeSkPropertyChanged(string value) {
            try {
                // Called from a setter set_Title, the frame two levels up is set_Title, so
                // propertyName is "Title".
                string         propertyName = GetPropertyName();
                // GetProperty returns null when no public property has that name; the resulting
                // null dereference is caught below, so nothing is written and no change is raised.
                PropertyInfo propertyInfo = GetType().GetProperty(propertyName);

                // A type mismatch only skips the write; the change notification still fires.
                if(propertyInfo.PropertyType == typeof(string)) {
                    G.Sk.SetEntry(propertyName, value);
                }

                // Reads the value back through the property's own getter and casts it to string;
                // for a non-string property the cast throws and InvokePropertyChanged is skipped.
                G.log((string)propertyInfo.GetValue(this, null));

                InvokePropertyChanged(propertyName);
            }
            catch(Exception ex) {
                // Exceptions go to C.ReportBug and never reach the setter.
                C.ReportBug(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InvokeSkPropertyChanged(bool value) {
            try {
                string         propertyName = GetPropertyName();
                PropertyInfo propertyInfo = GetType().GetProperty(propertyName);

                if(propertyInfo.PropertyType == typeof(bool)) {
                    G.Sk.SetEntry(propertyName, value);
                }

                InvokePropertyChanged(propertyName);
            }
            catch(Exception ex) {
                C.ReportBug(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InvokeSkPropertyChanged(int value) {
            try {
                string         propertyName = GetPropertyName();
                PropertyInfo propertyInfo = GetType().GetProperty(propertyName);

                if(propertyInfo.PropertyType == typeof(int)) {
                    G.Sk.SetEntry(propertyName, value);
                }

                InvokePropertyChanged(propertyName);
            }
            catch(Exception ex) {
                C.ReportBug(ex);
            }
        }

        /// <summary>
        /// The name of the property accessor two frames up, without its get_ or set_ prefix. That
        /// frame is the accessor only while neither this method nor the one that called it is
        /// inlined, hence NoInlining on both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPropertyName() {
            StackFrame    stackFrame   = new StackFrame(2);
            MethodBase methodBase   = stackFrame.GetMethod();
            // Remove(0, 4) drops the get_ or set_ prefix; a caller that is not an accessor, such
            // as a method LoadAll, loses its first four letters too and yields "All".
            string        methodName   = methodBase.Name.Remove(0, 4);
            return        methodName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetSkValue() {
            // The untyped overload passes string.Empty as the default and returns object.
            return G.Sk.GetValue(GetPropertyName(), string.Empty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSkValue(string defaultValue) {
            return G.Sk.GetValue(GetPropertyName(), defaultValue);
        }

        /// <summary>
        /// The overload is picked by the static type of the default, so GetSkValue(false) reaches
        /// this one and GetSkValue(0) the int one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetSkValue(bool defaultValue) {
            return G.Sk.GetValue(GetPropertyName(), defaultValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetSkValue(int defaultValue) {
            return G.Sk.GetValue(GetPropertyName(), defaultValue);
        }
    }
}
