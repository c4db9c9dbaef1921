/*
 * Holds a set of wiki permissions as one flag value and exposes each permission as a boolean
 * property that reads or changes its bits. Permissions from several sources can be merged with
 * Apply, optionally through a mask. The result can then be compared, hashed or printed as a list
 * of set flags. Every property goes through GetPermission and SetPermission, so the flag field is
 * the only state.
 */
using System;
using System.Text;
using QuaviTix.Common;

namespace QuaviTix.Wiki
{
    [Serializable]
    public sealed class EffectivePermissions
    {
        /// <summary>
        /// Starts as None and is changed only by the property setters and by Apply.
        /// </summary>
        private WikiPermissions permissions;

        #region Object Creation

        public EffectivePermissions()
        {
            this.permissions = WikiPermissions.None;
        }

        #endregion

        #region Public Properties

        public bool ViewPage
        {
            get { return GetPermission(WikiPermissions.ViewPage); }
            set { SetPermission(WikiPermissions.ViewPage, value); }
        }

        public bool EditPage
        {
            get { return GetPermission(WikiPermissions.EditPage); }
            set { SetPermission(WikiPermissions.EditPage, value); }
        }

        public bool CreatePage
        {
            get { return GetPermission(WikiPermissions.CreatePage); }
            set { SetPermission(WikiPermissions.CreatePage, value); }
        }

        public bool CreateFolder
        {
            get { return GetPermission(WikiPermissions.CreateFolder); }
            set { SetPermission(WikiPermissions.CreateFolder, value); }
        }

        public bool EditPermissions
        {
            get { return GetPermission(WikiPermissions.EditPermissions); }
            set { SetPermission(WikiPermissions.EditPermissions, value); }
        }

        public bool ManageRevisions
        {
            get { return GetPermission(WikiPermissions.ManageRevisions); }
            set { SetPermission(WikiPermissions.ManageRevisions, value); }
        }

        public bool ManagePublishing
        {
            get { return GetPermission(WikiPermissions.ManagePublishing); }
            set { SetPermission(WikiPermissions.ManagePublishing, value); }
        }

        /// <summary>
        /// Returns a new instance on each read, so callers can alter it freely. It grants ViewPage,
        /// EditPage, CreatePage, CreateFolder and ManageRevisions, and leaves EditPermissions and
        /// ManagePublishing false.
        /// </summary>
        public static EffectivePermissions NonSecurityEnabledPermissions
        {
            get
            {
                return new EffectivePermissions
                {
                    ViewPage = true,
                    EditPage = true,
                    CreatePage = true,
                    CreateFolder = true,
                    ManageRevisions = true
                };
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Merges by bitwise OR, so it only adds permissions and never removes one already held.
        /// Example: this holds ViewPage, the other holds EditPage and ManageRevisions, and the mask
        /// is ViewPage | EditPage; afterwards this holds ViewPage and EditPage, and ManageRevisions
        /// is filtered out by the mask. A null argument throws NullReferenceException.
        /// </summary>
        public void Apply(EffectivePermissions applyPermissions, WikiPermissions applyMask = WikiPermissions.AllPrivileges)
        {
            this.permissions |= applyPermissions.permissions & applyMask;
        }

        /// <summary>
        /// Lists the set permissions in fixed property order, joined by "|"; hasSetFlag decides
        /// whether a separator is needed before each name. Example: with ViewPage and CreatePage
        /// set the result is "EffectivePermissions{ViewPage|CreatePage}", and with nothing set it
        /// is "EffectivePermissions{}".
        /// </summary>
        public override string ToString()
        {
            TraceManager.BeginMethod(TraceComponent.EffectivePermissions, "ToString");

            StringBuilder sb = new StringBuilder("EffectivePermissions{");
            bool hasSetFlag = false;

            if (this.ViewPage)
            {
                hasSetFlag = true;
                sb.Append("ViewPage");
            }

            if (this.EditPage)
            {
                if (hasSetFlag)
                {
                    sb.Append("|");
                }
                else
                {
                    hasSetFlag = true;
                }
                sb.Append("EditPage");
            }

            if (this.CreatePage)
            {
                if (hasSetFlag)
                {
                    sb.Append("|");
                }
                else
                {
                    hasSetFlag = true;
                }
                sb.Append("CreatePage");
            }

            if (this.CreateFolder)
            {
                if (hasSetFlag)
                {
                    sb.Append("|");
                }
                else
                {
                    hasSetFlag = true;
                }
                sb.Append("CreateFolder");
            }

            if (this.EditPermissions)
            {
                if (hasSetFlag)
                {
                    sb.Append("|");
                }
                else
                {
                    hasSetFlag = true;
                }
                sb.Append("EditPermissions");
            }

            if (this.ManageRevisions)
            {
                if (hasSetFlag)
                {
                    sb.Append("|");
                }
                else
                {
                    hasSetFlag = true;
                }
                sb.Append("ManageRevisions");
            }

            if (this.ManagePublishing)
            {
                if (hasSetFlag)
                {
                    sb.Append("|");
                }
                else
                {
                    hasSetFlag = true;
                }
                sb.Append("ManagePublishing");
            }

            sb.Append("}");

            TraceManager.EndMethod(TraceComponent.EffectivePermissions, "ToString");
            return sb.ToString();
        }

        /// <summary>
        /// True only for another EffectivePermissions holding exactly the same flag value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            EffectivePermissions otherPermissions = (EffectivePermissions)obj;

            return this.permissions == otherPermissions.permissions;
        }

        /// <summary>
        /// Built from only ViewPage and EditPermissions, so equal objects always hash equally,
        /// while objects that differ only in other permissions share a hash. Example with both
        /// true: 13 * 7 = 91, plus 1 gives 92, times 7 gives 644, plus 1 gives 645.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 13;
            hashCode = (hashCode * 7) + this.ViewPage.GetHashCode();
            hashCode = (hashCode * 7) + this.EditPermissions.GetHashCode();
            return hashCode;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// True only when every bit of the requested value is set, so a multi-bit value with some
        /// bits missing reads as false.
        /// </summary>
        private bool GetPermission(WikiPermissions permissionToGet)
        {
            return ((this.permissions & permissionToGet) == permissionToGet);
        }

        /// <summary>
        /// Setting true ORs the bits in. Setting false removes them only when all of them are
        /// present.
        /// </summary>
        private void SetPermission(WikiPermissions permissionToSet, bool value)
        {
            if (value)
            {
                this.permissions |= permissionToSet;
            }
            else
            {
                // The check keeps XOR from turning bits on, because XOR of an absent bit would set
                // it. When a multi-bit value is only partly held, nothing is cleared.
                if ((this.permissions & permissionToSet) == permissionToSet)
                {
                    this.permissions ^= permissionToSet;
                }
            }
        }

        #endregion
    }
}
