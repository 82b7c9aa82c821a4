/*
 * Holds the tenant keys every entity carries and tracks its persistence state. The merchant and
 * branch each exist in two forms, an id and a code, and each property getter fills its own blank
 * field by converting the other form through MerchantCodeConvert. The Mark methods set a single
 * state field, which the Is methods test. AutoSetupID fills missing ids from the current
 * RequestContext before saving.
 */
using System;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Tools;

namespace Ralvario.Infrastructure.Common.DDD
{
    public class AbstractBaseEntity
    {
        /// <summary>
        /// Each id field pairs with its code field below. Whichever of the pair is set first
        /// becomes the source the getters convert from.
        /// </summary>
        private String merchantId;
        private String tmerchantId;
        private String branchId;
        private String tbranchId;

        public String MerchantId
        {
            get
            {
                // Conversion runs only while merchantId is blank and a code exists. The result is
                // stored, so later reads return the stored value without converting again, even if
                // TMerchantId changes afterwards.
                if (string.IsNullOrWhiteSpace(merchantId) &&!string.IsNullOrWhiteSpace(tmerchantId))
                {
                    merchantId = MerchantCodeConvert.ConvertToId(tmerchantId);
                }
                return merchantId;
            }
            set => merchantId = value;
        }

        /// <summary>
        /// 机构编码，当前登录人的机构编码
        /// </summary>
        public String BranchId
        {
            get
            {
                if (string.IsNullOrWhiteSpace(branchId) && !string.IsNullOrWhiteSpace(tbranchId))
                {
                    branchId = MerchantCodeConvert.ConvertToId(tbranchId);
                }
                return branchId;
            }
            set => branchId = value;
        }

         

        public String TMerchantId
        {
            get
            {
                // This is the reverse of MerchantId. A blank code is derived from a non-blank id
                // and then kept.
                if (string.IsNullOrWhiteSpace(tmerchantId) && !string.IsNullOrWhiteSpace(merchantId))
                {
                    tmerchantId = MerchantCodeConvert.ConvertToCode(merchantId);
                }
                return tmerchantId;
            }
            set => tmerchantId = value;
        }

        /// <summary>
        /// 机构编码，当前登录人的机构编码
        /// </summary>
        public String TBranchId
        {
            get
            {
                if (string.IsNullOrWhiteSpace(tbranchId) && !string.IsNullOrWhiteSpace(branchId))
                {
                    tbranchId = MerchantCodeConvert.ConvertToCode(branchId);
                }
                return tbranchId;
            }
            set => tbranchId = value;
        }

        /// <summary>
        /// Set only by the Mark methods and read only by the Is methods.
        /// </summary>
        private EntityState privateState;
        
        public void MarkNew()
        {
            this.privateState = EntityState.New;
        }

        public void MarkClean()
        {
            this.privateState = EntityState.Clean;
        }

        public void MarkDirty()
        {
            this.privateState = EntityState.Dirty;
        }

        public void MarkRemoved()
        {
            this.privateState = EntityState.Removed;
        }

        public bool IsClean()
        {
            return this.privateState == EntityState.Clean;
        }

        public bool IsNew()
        {
            return this.privateState == EntityState.New;
        }

        public bool IsDirty()
        {
            return this.privateState == EntityState.Dirty;
        }

        public bool IsRemoved()
        {
            return this.privateState == EntityState.Removed;
        }

        /// <summary>
        /// The checks read through the getters, so a blank id with a code already present is
        /// derived from that code rather than overwritten. RequestContext is used only when both
        /// forms are blank.
        /// </summary>
        public virtual void AutoSetupID()
        {
            if (string.IsNullOrWhiteSpace(MerchantId))
            {
                MerchantId = RequestContext.MerchantId;
            }

            if (string.IsNullOrWhiteSpace(BranchId))
            {
                BranchId = RequestContext.BranchId;
            }
        }
    }

   
}
